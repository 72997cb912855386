using System;
using System.IO;
using System.Linq;
using System.Threading;
using EvriNex.Chests;
using EvriNex.Managers;
using EvriNex.Player;
using GameServer;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class ChestTests : IDisposable
    {
        private readonly StandInServer server_ = StandInServer.Start();
        private readonly string persistent_ = Path.Combine(Path.GetTempPath(), "chest-" + Guid.NewGuid().ToString("N"));

        public ChestTests()
        {
            PlayerLoop.Reset();
            PlayerLoop.PersistentDataPath = persistent_;
            Game.Server.ServerConfig.AUTH_URL = server_.AuthUrl;
            Game.Server.ServerConfig.CONTENT_URL = server_.ContentUrl;
            Game.Server.ServerConfig.STATISTICS_URL = server_.StatisticsUrl;
            FreshGame.Start();
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            PlayerLoop.Reset();
            PlayerLoop.PersistentDataPath = null;
            server_.Dispose();
        }

        [Fact]
        public void LobbyChestStartsAndOpensForItsBoostPrice()
        {
            // Boots to the lobby as BootTests does: the privacy notice accepted, the reward window closed.
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            ChestsManager chests = null;
            for (int i = 0; i < 1200 && (chests == null || chests.RewardChests.Count == 0); i++)
            {
                Frames(1);
                if (i % 60 == 59)
                {
                    var dump = new StringWriter();
                    PlayerLoop.Execute("dump", dump);
                    foreach (string button in new[] { "UIPrivacyWindow/okButton", "TutorialRewardWindow/closeButton" })
                    {
                        if (dump.ToString().Contains(button + " "))
                            PlayerLoop.Execute("click " + button.Substring(button.IndexOf('/') + 1), TextWriter.Null);
                    }
                    SingletonManager.TryGet(out chests);
                }
            }

            // A new player's chest 51 in slot 1: 60 s to open, 5 crystals to open at once.
            RewardChest chest = Assert.Single(chests.RewardChests);
            Assert.Equal((1, 51, RewardChestState.Locked), (chest.slotId, chest.artikulId, chest.state));

            chests.StartChest(chest);
            Frames(30);
            Assert.Equal(RewardChestState.Opening, chest.state);
            Assert.Same(chest, chests.OpeningChest);
            Assert.InRange(chests.GetTimeLeft(chest), 50, 60);

            chests.OpenChest(chest);
            Frames(30);
            // The server takes the 5 crystals and gives the chest's bonus: 5 crystals and two grenades (41).
            Assert.Empty(chests.RewardChests);
            Assert.Equal(20, SingletonManager.Get<MyPlayerManager>().model.CrystalsAmount);
            Assert.Contains(SingletonManager.Get<SlotManager>().slots.Values.SelectMany(s => s), s => s.artikul == 41 && s.count == 2);
        }

        // The server answers on its own threads; the frames leave it time to.
        private static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                PlayerLoop.Frame();
                Thread.Sleep(1);
            }
        }
    }
}
