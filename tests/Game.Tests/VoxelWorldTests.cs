/*
 * Checks digging and building in a small voxel world driven by a camera over a 4x4 floor. The
 * constructor registers a stub online environment and the engine singletons. It loads the map,
 * grants island access, and gives the interaction an instrument that always deals 1 damage and
 * builds voxel 1. Each test points the camera down at a cell, runs a frame so the interaction
 * picks up its target, and then calls the hit handler directly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CraftyNetworkEngine;
using CraftyVoxelEngine;
using CraftyVoxelEngine.Content;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Managers;
using SolleTo.Content;
using SolleTo.Infrastructure;
using UnityEngine;
using UnityStandIn;
using Xunit;
using SingletonPhase = SolleTo.Infrastructure.SingletonManagerCore.SingletonPhase;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class VoxelWorldTests : IDisposable
    {
        // A 4x4 floor of voxel 1 at y = 0; digging is forbidden in the island region x, z 0..1.
        private const string Map =
            "size 4\n" +
            "chunk 0 0 0 AAAAAQAAAQABAAACAAEAAAMAAQAABAABAAAFAAEAAAYAAQAABwABAAAIAAEAAAkAAQAACgABAAALAAEAAAwAAQAADQABAAAOAAEAAA8AAQA=\n" +
            "region island 0 0 0 1 3 1 0 1\n";

        /// <summary>
        /// Every send does nothing and no event is ever raised, so the engine works without a
        /// server.
        /// </summary>
        private class Environment : IEnviromentOnline
        {
            public event Action<RemoteMessageEventArgs> SpawnLoot;
            public event Action<RemoteMessageEventArgs> OnVoxelCreated;
            public event Action<RemoteMessageEventArgs> OnVoxelDestroyed;
            public void SendCreateVoxel(VoxelKey globalKey, ushort articulId, string slotName, byte rotation = 0) { }
            public void SendDestroyVoxelAndDropLoot(VoxelKey globalKey, ushort artikulId, Vector3 lootPosition, int lootId) { }
            public void SendDropLoot(string slotId, ushort artikulId, int count, Vector3 lootPosition, int lootId) { }
            public void SendMoveLoot(ushort artikulId, Vector3 lootPosition, int lootId) { }
            public void SendTakeLootAndPutToSlot(ushort articulId, int lootId, string slotName, int count) { }
        }

        private readonly VoxelEngine engine_;
        private readonly VoxelInteraction interaction_;
        private readonly GameObject camera_;

        public VoxelWorldTests()
        {
            PlayerLoop.Reset();
            SingletonManager.Dispose();
            // Voxel 1 takes two hits of 1 damage to destroy and drops artikul 7.
            VoxelContentMap.Voxels = new Dictionary<int, VoxelsEntries>
            {
                [1] = new VoxelsEntries { id = 1, durability = 2, drop_artikul_id = 7 }
            };
            SingletonManager.AddAlias<UnityEventRuntimeConductor, UnityEvent>(false);
            SingletonManager.TryAddPermanentSingleton<PermanentUnityEvent>();
            SingletonManager.Add<MessageBroadcaster>(false);
            SingletonManager.Add<IEnviromentOnline>(new Environment());
            // The engine singletons are created before the phases run so they get Init and
            // DataLoaded; the map is loaded only after that.
            VoxelEngine.CreateEngineManager();
            SingletonManager.InitiatePhase(SingletonPhase.Init);
            SingletonManager.InitiatePhase(SingletonPhase.DataLoaded);

            engine_ = SingletonManager.Get<VoxelEngine>();
            engine_.LoadMapText(Map);
            engine_.LoadGraphics(null);
            SingletonManager.Get<VoxelAccess>().SetAccess(true, true, VoxelAccesType.Island);
            interaction_ = engine_.interaction;
            // Every instrument hit deals 1 damage with a 1 second delay and no projectile, and
            // every build uses voxel 1.
            interaction_.SetInstrumentInteraction(
                (VoxelData data, out int damage, out float delay, out bool projectile) => { damage = 1; delay = 1f; projectile = false; },
                (out ushort voxelId) => { voxelId = 1; return true; });

            // The player's eyes look straight down from above a floor cell.
            camera_ = new GameObject("Camera") { tag = "MainCamera" };
            camera_.AddComponent<Camera>();
            // A 90-degree turn about x points the camera's forward straight down.
            camera_.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            PlayerLoop.Reset();
        }

        private ushort ValueAt(int x, int y, int z)
        {
            // An empty cell reads as 0.
            engine_.Manager.GetVoxel(new VoxelKey(x, y, z), out Voxel voxel);
            return voxel.Value;
        }

        /// <summary>
        /// The default height of 1.6 is above the floor at y = 0; the frame lets the interaction
        /// read the new view.
        /// </summary>
        private void LookFrom(float x, float z, float y = 1.6f)
        {
            camera_.transform.position = new Vector3(x, y, z);
            PlayerLoop.Frame();
        }

        [Fact]
        public void ABlockBuiltOnTheFloorIsDugAwayAgain()
        {
            var destroyed = new List<VoxelEventArgs>();
            interaction_.VoxelDestroyed += destroyed.Add;
            interaction_.buildVoxelId = 1;

            // From a height of 2.6 the view hits the top of floor cell (2, 0, 2), so the block is
            // built at (2, 1, 2).
            LookFrom(2.5f, 2.5f, 2.6f);
            // InputObserver's left click (HandleClick is internal to the game).
            typeof(VoxelInteraction).GetMethod("HandleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(interaction_, new object[] { null, new InputEventArgs() });
            Assert.Equal(1, ValueAt(2, 1, 2));

            // The click also swung the hand; its contact ends the swing and digs nothing.
            LookFrom(2.5f, 2.5f, 2.6f);
            // The first contact ends the swing and returns false; the second deals 1 of the
            // block's 2 durability and returns true, but the block is still there.
            Assert.False(interaction_.HandleHandHitHappend());
            Assert.True(interaction_.HandleHandHitHappend());
            Assert.Equal(1, ValueAt(2, 1, 2));
            Assert.True(interaction_.HandleHandHitHappend());

            // The third contact destroys the built block and leaves the floor under it.
            Assert.Equal(0, ValueAt(2, 1, 2));
            Assert.Equal(1, ValueAt(2, 0, 2));
            Assert.Single(destroyed);
            Assert.Equal(new VoxelKey(2, 1, 2), destroyed[0].GlobalKey);
            // Exactly one destroyed event, for (2, 1, 2), with the block's previous value of 1.
            Assert.Equal(1, destroyed[0].PreviousValue);
        }

        [Fact]
        public void DiggingInARegionWithoutDigRightsIsRefusedWithItsNotice()
        {
            var notices = new List<string>();
            SingletonManager.Get<MessageBroadcaster>().MessageReported += (s, e) => notices.Add(e.Message);

            // (0.5, 0.5) is inside the island region, where digging is forbidden.
            LookFrom(0.5f, 0.5f);
            Assert.False(interaction_.HandleHandHitHappend());
            Assert.False(interaction_.HandleHandHitHappend());

            Assert.Equal(1, ValueAt(0, 0, 0));
            // Each refused hit returns false and posts the notice once, so two hits give two
            // notices.
            Assert.Equal(new[] { "Message_DigForbidden_Private", "Message_DigForbidden_Private" }, notices);
        }

        [Fact]
        public void LootDroppedByADugBlockIsTakenByThePlayerStandingThere()
        {
            // Artikul 7 gets a content entry so the loot dropped by voxel 1 can be spawned.
            GameEngineContentMap.Artikuls = new Dictionary<int, ArtikulsEntries> { [7] = new ArtikulsEntries { id = 7 } };
            // The bindings as AddEngineSingletons adds them, and the services their Init gets.
            SingletonManager.TryAddPermanentSingleton<UpdateManager>();
            SingletonManager.TryAddPermanentSingleton<SlotManager>();
            SingletonManager.AddAlias<PlayerCameraManager, CameraManager>(true);
            var bindings = SingletonManager.Add<GameEngineBindings>(false);
            SingletonManager.InitiatePhase(SingletonPhase.Init);
            SingletonManager.InitiatePhase(SingletonPhase.DataLoaded);
            // manageLoot is set after the phases, so the loot manager handles the drop.
            bindings.manageLoot = true;
            var events = new List<LootEventType>();
            bindings.LootManager.LootStatusChanged += (s, e) => events.Add(e.type);

            // (3.5, 3.5) is outside the island region; two hits destroy floor cell (3, 0, 3) and
            // spawn its loot.
            LookFrom(3.5f, 3.5f);
            interaction_.HandleHandHitHappend();
            interaction_.HandleHandHitHappend();
            Assert.Equal(new[] { LootEventType.Spawned }, events);

            // One more frame lets the player, standing at the camera, take the loot.
            PlayerLoop.Frame();
            Assert.Equal(new[] { LootEventType.Spawned, LootEventType.TakeLoot }, events);
        }
    }
}
