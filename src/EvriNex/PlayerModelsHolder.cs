/*
 * Keeps the match's player models by persId and tells listeners when one is added, is about to go,
 * has gone, or when scores change. Remote models are built from server values, updated in place by
 * UpdateModel, and dropped by RemoveRemoteModel, or by UpdateOnlineState for those marked offline.
 * Removal raises ModelWillBeRemoved while the model is still held, so listeners can release what
 * they built on it first.
 */
using System;
using System.Collections.Generic;
using EvriNex.Models;

namespace EvriNex
{
    /// <summary>
    /// Every player model of the match by persId, the local player's included.
    /// </summary>
    public class PlayerModelsHolder : Singleton
    {
        public event Action<PlayerStatsModel> ModelAdded;
        public event Action<PlayerStatsModel> ModelWillBeRemoved;
        public event Action<string> ModelRemoved;
        public event Action StatsChanged;

        public readonly Dictionary<string, PlayerStatsModel> models = new Dictionary<string, PlayerStatsModel>();

        public void AddRemoteModel(PlayerStatsModel model)
        {
            // A model with the same persId replaces the old one without any removal event.
            models[model.persId] = model;
            if (ModelAdded != null)
                ModelAdded(model);
        }

        public PlayerStatsModel AddRemoteModel(string persId, string nickname, int skinId, int level, int health, int spawnTime, int side,
            bool inMyPlayerTeam, bool isHider, int hideVoxelId, int wearLevel, int armor, int maxArmor, int maxHealth)
        {
            var model = new PlayerStatsModel();
            model.persId = persId;
            model.visibility.persId = persId;
            model.nickname = nickname;
            model.SkinId = skinId;
            model.level = level;
            model.wearLevel = wearLevel;
            // Maximum health is set before current health so the clamp applies: maxHealth 100 with
            // health 120 stores 100, and health 0 makes the model start dead.
            model.HealthMax = maxHealth;
            model.HealthCurrent = health;
            model.MaxArmor = maxArmor;
            model.ArmorCurrent = armor;
            model.SetSpawnTime(spawnTime);
            model.SetSide(side, isHider, inMyPlayerTeam);
            // Any nonzero hideVoxelId marks the model hidden.
            model.IsHidden = hideVoxelId != 0;
            model.online = true;
            // The setters above have already fired, so handlers attached on ModelAdded never see
            // those events.
            AddRemoteModel(model);
            return model;
        }

        public void RemoveRemoteModel(string persId)
        {
            PlayerStatsModel model;
            if (!models.TryGetValue(persId, out model))
                return;
            if (ModelWillBeRemoved != null)
                ModelWillBeRemoved(model);
            models.Remove(persId);
            if (ModelRemoved != null)
                ModelRemoved(persId);
        }

        public void UpdateModel(string persId, int kills, int scores, int assists, int exp, int side, int points, bool inMyPlayerTeam, bool isHider)
        {
            PlayerStatsModel model;
            // An unknown persId is ignored and StatsChanged is not raised.
            if (!models.TryGetValue(persId, out model))
                return;
            model.KillFragsCount = kills;
            model.ScoresCurrent = scores;
            model.AssistsCurrent = assists;
            model.ExpCurrent = exp;
            model.points = points;
            model.SetSide(side, isHider, inMyPlayerTeam);
            // One StatsChanged for the whole update, after each property has raised its own event.
            ReportStatsChanged();
        }

        /// <summary>
        /// Players gone offline leave the match.
        /// </summary>
        public void UpdateOnlineState()
        {
            // Ids are gathered first because RemoveRemoteModel changes the dictionary, which must
            // not change while it is being enumerated; the local player is never removed.
            var offline = new List<string>();
            foreach (PlayerStatsModel model in models.Values)
            {
                if (!model.IsMyPlayer && !model.online)
                    offline.Add(model.persId);
            }
            foreach (string persId in offline)
                RemoveRemoteModel(persId);
        }

        public void ReportStatsChanged()
        {
            if (StatsChanged != null)
                StatsChanged();
        }

        public override void Dispose()
        {
            // Clears the models without raising any removal event.
            models.Clear();
        }
    }
}
