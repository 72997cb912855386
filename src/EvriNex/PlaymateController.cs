using System;
using EvriNex.Actors;
using EvriNex.Models;

namespace EvriNex
{
    /// <summary>
    /// Drives a playmate's body from its model.
    /// </summary>
    public class PlaymateController : IDisposable
    {
        public event Action<PlayerBodyViewUpdatedEventArgs> BodyViewUpdated;

        // A corpse that stays as it fell (the tutorial's mob) instead of being removed.
        public bool PrebakeCorpse;

        public BodyController Body { get; private set; }

        public PlaymateController(PlayerStatsModel model)
        {
            Body = new BodyController(model);
            Body.Updated += HandleBodyUpdated;
        }

        private void HandleBodyUpdated(PlayerBodyViewUpdatedEventArgs args)
        {
            if (BodyViewUpdated != null)
                BodyViewUpdated(args);
        }

        public void Dispose()
        {
            Body.Updated -= HandleBodyUpdated;
            Body.Dispose();
            BodyViewUpdated = null;
        }
    }
}
