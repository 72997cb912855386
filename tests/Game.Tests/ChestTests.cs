using System;
using System.IO;
using System.Linq;
using EvriNex.Chests;
using EvriNex.Managers;
using EvriNex.Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class ChestTests : BootedGameTest
    {
        [Fact]
        public void LobbyChestStartsAndOpensForItsBoostPrice()
        {
            // Boots to the lobby as BootTests does: the privacy notice accepted, the reward window closed.
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            ChestsManager chests = null;
            BootUntil(() => SingletonManager.TryGet(out chests) && chests.RewardChests.Count > 0,
                "UIPrivacyWindow/okButton", "TutorialRewardWindow/closeButton");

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
    }
}
