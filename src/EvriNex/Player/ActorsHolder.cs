/*
 * Builds and owns a PlaymateEntity for each remote model by following the add and remove events of
 * PlayerModelsHolder, and disposes each entity it drops.
 */
using System.Collections.Generic;
using EvriNex.Models;

namespace EvriNex.Player
{
    /// <summary>
    /// The other players' actors (their bodies in the world) by persId: one for every remote
    /// model of the match, and any added by hand (the tutorial's mob).
    /// </summary>
    public class ActorsHolder : Singleton
    {
        public readonly Dictionary<string, PlaymateEntity> actors = new Dictionary<string, PlaymateEntity>();

        private PlayerModelsHolder playersHolder_;

        public override void Init()
        {
            // Without a PlayerModelsHolder no events are followed, and actors come only through
            // AddActor.
            if (SingletonManager.TryGet(out playersHolder_))
            {
                playersHolder_.ModelAdded += HandleModelAdded;
                playersHolder_.ModelWillBeRemoved += HandleModelWillBeRemoved;
            }
        }

        private void HandleModelAdded(PlayerStatsModel model)
        {
            // The local player gets no actor, and an existing actor for this persId is kept rather
            // than rebuilt.
            if (!model.IsMyPlayer && !actors.ContainsKey(model.persId))
                AddActor(new PlaymateEntity(model));
        }

        private void HandleModelWillBeRemoved(PlayerStatsModel model)
        {
            RemoveActor(model.persId);
        }

        public void AddActor(PlaymateEntity actor)
        {
            // An actor already under this persId is disposed before the new one takes its place.
            RemoveActor(actor.Model.persId);
            actors[actor.Model.persId] = actor;
        }

        public void RemoveActor(string persId)
        {
            PlaymateEntity actor;
            if (actors.TryGetValue(persId, out actor))
            {
                actors.Remove(persId);
                actor.Dispose();
            }
        }

        public override void Dispose()
        {
            if (playersHolder_ != null)
            {
                playersHolder_.ModelAdded -= HandleModelAdded;
                playersHolder_.ModelWillBeRemoved -= HandleModelWillBeRemoved;
            }
            // Every actor is disposed after unsubscribing, so no model event can add one during
            // teardown.
            foreach (PlaymateEntity actor in actors.Values)
                actor.Dispose();
            actors.Clear();
        }
    }
}
