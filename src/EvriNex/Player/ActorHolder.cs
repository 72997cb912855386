using System;
using EvriNex.Models;
using UnityEngine;

namespace EvriNex.Player
{
    /// <summary>
    /// A player shown on its own (in the lobby, the shop, the league window): one actor for a
    /// model, at a scale.
    /// </summary>
    public class ActorHolder : IDisposable
    {
        public PlaymateEntity PlaymateEntity { get; private set; }

        public bool Flaunting { get; private set; }

        public void AddActor(PlayerStatsModel model, float scale)
        {
            if (PlaymateEntity != null && PlaymateEntity.Model == model)
            {
                PlaymateEntity.Transform.localScale = Vector3.one * scale;
                return;
            }
            DisposeActor();
            PlaymateEntity = new PlaymateEntity(model);
            PlaymateEntity.Transform.localScale = Vector3.one * scale;
        }

        /// <summary>
        /// The actor shows off what it has just been given.
        /// </summary>
        public void SetFlaunt()
        {
            Flaunting = true;
        }

        public void DisposeActor()
        {
            if (PlaymateEntity != null)
                PlaymateEntity.Dispose();
            PlaymateEntity = null;
            Flaunting = false;
        }

        public void Dispose()
        {
            DisposeActor();
        }
    }
}
