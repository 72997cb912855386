using System;
using System.Collections.Generic;
using SolleTo.Infrastructure;
using UnityStandIn;
using Xunit;
using SingletonPhase = SolleTo.Infrastructure.SingletonManagerCore.SingletonPhase;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class SingletonManagerTests : IDisposable
    {
        private static readonly List<string> calls = new List<string>();

        private class Recorder : ISingleton
        {
            private readonly string name_;
            public Recorder(string name) { name_ = name; }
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

        // One state as GameStateSwitcher and GameStatesManager load it; Slowpoke queues LogicLoaded.
        private static void LoadState(string comment)
        {
            SingletonManager.Init(comment);
            if (!SingletonManager.Contains<PermanentUnityEvent>())
            {
                SingletonManager.Add<PermanentUnityEvent>(true);
            }
            SingletonManager.AddAlias<UnityEventRuntimeConductor, UnityEvent>(false);
            SingletonManager.Add<QueueManager>(false);
            SingletonManager.Add<StateService>(false);
            SingletonManager.TryAddPermanentSingleton<KeptService>();
            SingletonManager.TryAddPermanentSingleton<ReinitService>();
            SingletonManager.Add<SingletonManagerCore.Slowpoke>();
            SingletonManager.InitiatePhase(SingletonPhase.Init);
            SingletonManager.InitiatePhase(SingletonPhase.DataLoaded);
        }

        [Fact]
        public void PhasesRunInOrderAndAStateSwitchKeepsPermanentServices()
        {
            LoadState("lobby");
            Assert.DoesNotContain("State.LogicLoaded", calls);
            PlayerLoop.Frame();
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
            SingletonManager.InitiatePhase(SingletonPhase.ThreadStop);
            SingletonManager.Reset();
            Assert.False(SingletonManager.Contains<StateService>());
            LoadState("battle");
            PlayerLoop.Frame();

            Assert.Equal(new[]
            {
                "State.ThreadStop", "Kept.ThreadStop", "Reinit.ThreadStop",
                "Reinit.Reset", "Kept.Reset", "State.Dispose",
                "Reinit.Init", "State.Init", "Reinit.DataLoaded", "State.DataLoaded", "Reinit.LogicLoaded", "State.LogicLoaded"
            }, calls);
            Assert.NotSame(lobbyService, SingletonManager.Get<StateService>());
            Assert.Same(kept, SingletonManager.Get<KeptService>());
            Assert.Same(permanentEvent, SingletonManager.Get<PermanentUnityEvent>());
        }
    }
}
