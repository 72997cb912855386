/*
 * Spins a model around the vertical axis by adding degrees to the y of its rotation and setting it
 * back with the same position, so PositionUpdated fires with interpolate false; after Dispose,
 * Rotate does nothing.
 */
using System;
using EvriNex.Models;

namespace EvriNex.Player
{
    /// <summary>
    /// Turns a shown actor's model around its vertical axis.
    /// </summary>
    public class ActorRotator : IDisposable
    {
        private PlayerStatsModel model_;

        public ActorRotator(PlayerStatsModel model)
        {
            model_ = model;
        }

        public void Rotate(float degrees)
        {
            if (model_ == null)
                return;
            var rotation = model_.Rotation;
            rotation.y += degrees;
            model_.SetPosition(model_.Position, rotation);
        }

        public void Dispose()
        {
            model_ = null;
        }
    }
}
