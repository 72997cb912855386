/*
 * Checks the singleton phase order and what a game state switch keeps. Recorder logs every
 * lifecycle call into one shared list. A GameStateSwitcher registers services again each time it
 * clears the registry. The asserted sequences show the order of every phase for per-state and
 * permanent singletons, and which instances survive the switch.
 */
using System;
using System.Collections.Generic;
using SolleTo.GameStates;
using SolleTo.Infrastructure;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class SingletonManagerTests : IDisposable
    {
        /// <summary>
        /// The list is static because the manager creates the Recorder instances itself; the
        /// constructor clears it so each test sees only its own calls.
        /// </summary>
        private static readonly List<string> calls = new List<string>();

        private class Recorder : ISingleton
        {
            private readonly string name_;
            public Recorder(string name) { name_ = name; }
            /// <summary>
            /// Virtual so that ReinitService can return true; in the second sequence, only the
            /// permanent singleton that allows reinitialization gets Init again.
            /// </summary>
            public virtual bool AllowReinitialization => false;
            public void Init() => calls.Add(name_ + ".Init");
            public void OnDataLoaded() => calls.Add(name_ + ".DataLoaded");
            public void OnLogicLoaded() => calls.Add(name_ + ".LogicLoaded");
            public void OnThreadStop() => calls.Add(name_ + ".ThreadStop");
            public void OnReset() => calls.Add(name_ + ".Reset");
            public void Dispose() => calls.Add(name_ + ".Dispose");
        }

        private class StateService : Recorder { public StateService() : base("State") { } }
        private class KeptService : Recorder { public KeptService() : base("Kept") { } }
        private class ReinitService : Recorder { public ReinitService() : base("Reinit") { } public override bool AllowReinitialization => true; }
        private class LobbyState : GameState { }
        private class BattleState : GameState { }

        public SingletonManagerTests()
        {
            PlayerLoop.Reset();
            SingletonManager.Dispose();
            calls.Clear();
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            PlayerLoop.Reset();
        }

        [Fact]
        public void PhasesRunInOrderAndAStateSwitchKeepsPermanentServices()
        {
            var switcher = new GameStateSwitcher(1, 2);
            switcher.SetGamestate(2, typeof(LobbyState));
            switcher.SetGamestate(4, typeof(BattleState));
            // Cleared is raised on every switch before the state loads, so StateService is added
            // anew each time, while TryAddPermanentSingleton leaves the existing permanent
            // instances in place.
            switcher.Cleared += () =>
            {
                SingletonManager.AddAlias<UnityEventRuntimeConductor, UnityEvent>(false);
                SingletonManager.Add<QueueManager>(false);
                SingletonManager.Add<StateService>(false);
                SingletonManager.TryAddPermanentSingleton<KeptService>();
                SingletonManager.TryAddPermanentSingleton<ReinitService>();
            };
            // PerformDataLoaded is called from Loaded, so the DataLoaded and LogicLoaded phases
            // follow once the state has loaded.
            switcher.Loaded += () => switcher.PerformDataLoaded(null, EventArgs.Empty);

            switcher.LoadGameStateAsync(2);
            // LoadGameStateAsync returns before LogicLoaded is reached; the phases finish on a
            // frame of the player loop.
            Assert.DoesNotContain("State.LogicLoaded", calls);
            PlayerLoop.Frame();
            // Each phase runs over all singletons in registration order before the next phase
            // starts, so every Init comes before any DataLoaded.
            Assert.Equal(new[]
            {
                "State.Init", "Kept.Init", "Reinit.Init",
                "State.DataLoaded", "Kept.DataLoaded", "Reinit.DataLoaded",
                "State.LogicLoaded", "Kept.LogicLoaded", "Reinit.LogicLoaded"
            }, calls);
            StateService lobbyService = SingletonManager.Get<StateService>();
            KeptService kept = SingletonManager.Get<KeptService>();
            PermanentUnityEvent permanentEvent = SingletonManager.Get<PermanentUnityEvent>();

            calls.Clear();
            switcher.LoadGameStateAsync(4);
            // The per-state service is gone as soon as the switch starts, although the new state
            // needs frames to finish loading.
            Assert.False(SingletonManager.Contains<StateService>());
            PlayerLoop.Frames(3);

            // All three get ThreadStop in order; then the permanent ones get Reset in reverse
            // order and the per-state one is disposed. Only Reinit and the new State instance are
            // initialized again; Kept is skipped because AllowReinitialization is false.
            Assert.Equal(new[]
            {
                "State.ThreadStop", "Kept.ThreadStop", "Reinit.ThreadStop",
                "Reinit.Reset", "Kept.Reset", "State.Dispose",
                "Reinit.Init", "State.Init", "Reinit.DataLoaded", "State.DataLoaded", "Reinit.LogicLoaded", "State.LogicLoaded"
            }, calls);
            Assert.IsType<BattleState>(SingletonManager.Get<GameState>());
            // The per-state service is a new instance, while the permanent service and
            // PermanentUnityEvent are the same objects as before.
            Assert.NotSame(lobbyService, SingletonManager.Get<StateService>());
            Assert.Same(kept, SingletonManager.Get<KeptService>());
            Assert.Same(permanentEvent, SingletonManager.Get<PermanentUnityEvent>());
        }
    }
}
