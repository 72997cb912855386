using System;
using EvriNex.Actors;
using EvriNex.Models;
using EvriNex.Player;
using UnityEngine;

namespace EvriNex
{
    /// <summary>
    /// Drives a playmate's body from its model, carried by the playmate's object, and shows the
    /// notices of hits on it over its head.
    /// </summary>
    public class PlaymateController : IDisposable
    {
        public event Action<PlayerBodyViewUpdatedEventArgs> BodyViewUpdated;

        // A corpse that stays as it fell (the tutorial's mob) instead of being removed.
        public bool PrebakeCorpse;

        public BodyController Body { get; private set; }

        private Transform anchor_;
        private PlayerHitMessageController hitMessages_;

        public PlaymateController(PlayerStatsModel model)
        {
            Body = new BodyController(model);
            Body.Updated += HandleBodyUpdated;
        }

        public void SetAnchor(Transform anchor)
        {
            anchor_ = anchor;
        }

        /// <summary>
        /// A skill's notice over the playmate; the notices are built at the first one.
        /// </summary>
        public void ShowPlayerHitMessageCustom(SkillId skillId)
        {
            if (hitMessages_ == null)
            {
                hitMessages_ = new PlayerHitMessageController();
                hitMessages_.SetAnchor(anchor_);
            }
            hitMessages_.ShowSkill(skillId);
        }

        private void HandleBodyUpdated(PlayerBodyViewUpdatedEventArgs args)
        {
            if (anchor_ != null && args.GameObject != null)
                args.GameObject.transform.SetParent(anchor_, false);
            if (BodyViewUpdated != null)
                BodyViewUpdated(args);
        }

        public void Dispose()
        {
            Body.Updated -= HandleBodyUpdated;
            Body.Dispose();
            if (hitMessages_ != null)
                hitMessages_.Dispose();
            BodyViewUpdated = null;
        }
    }
}
