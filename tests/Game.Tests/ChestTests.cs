using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvriNex.Chests;
using EvriNex.Managers;
using EvriNex.Player;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class ChestTests : BootedGameTest
    {
        [Fact]
        public void LobbyChestButtonOpensTheChestsWindowWhereAChestStartsAndOpensForItsBoostPrice()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => Dump().Contains("moneyWidget/ChestButton"), FirstRun);
            ChestsManager chests = SingletonManager.Get<ChestsManager>();

            // The money widget's chest button opens the chests window: a new player's chest 51 in slot 1,
            // 60 s to open, 5 crystals to open at once.
            PlayerLoop.Execute("click moneyWidget/ChestButton", TextWriter.Null);
            Frames(5);
            Assert.Contains("window IndianaChestsWindow", Dump());
            RewardChest chest = Assert.Single(chests.RewardChests);
            Assert.Equal((1, 51, RewardChestState.Locked), (chest.slotId, chest.artikulId, chest.state));

            // The slot's button starts the chest, then opens it for its boost price.
            PlayerLoop.Execute("click slotItem(Clone)/button", TextWriter.Null);
            Frames(30);
            Assert.Equal(RewardChestState.Opening, chest.state);
            Assert.InRange(chests.GetTimeLeft(chest), 50, 60);

            PlayerLoop.Execute("click slotItem(Clone)/button", TextWriter.Null);
            Frames(30);
            // The server takes the 5 crystals and gives the chest's bonus: 5 crystals and two grenades (41),
            // which the selected chest window lists.
            Assert.Empty(chests.RewardChests);
            Assert.Equal(20, SingletonManager.Get<MyPlayerManager>().model.CrystalsAmount);
            Assert.Contains(SingletonManager.Get<SlotManager>().slots.Values.SelectMany(s => s), s => s.artikul == 41 && s.count == 2);
            Assert.Equal(2, Dump().Split('\n').Count(line => line.Contains("UISelectedChestWindow/rewardsGrid/rewardItem(Clone)/count")));
            Assert.Equal(new[] { "grenade.png", "icon_money_2" },
                Object.FindObjectsOfType<SelectedChestRewardItemHierarchy>().Select(row => row.icon.spriteName).OrderBy(name => name));
        }

        [Fact]
        public void TheDailyGiftShowsItsRewardsAndItsWindowMayCloseBeforeTheirAnimationEnds()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => Dump().Contains("UIDailyChestWidget/buttonTake"), FirstRun);
            var exceptions = ExceptionsDuring(() =>
            {
                // The gift's window shows its rewards; closed at once, it is gone when their animation ends,
                // and the lobby's widget shows the time to the next gift.
                Type("click buttonTake", "frames 10");
                Assert.Contains("bonusUnpacker/two/slot1/moneyGame(Clone)/value: +100", Dump());
                Type("click UIChestWindowProject/closeButton", "frames 600");
            });
            Assert.Empty(exceptions);
            Assert.DoesNotContain("window UIChestWindowProject", Dump());
            Assert.Contains("UIDailyChestWidget/buttonTimer", Dump());
        }

        [Fact]
        public void ABoostWithTooFewCrystalsOpensTheBankAndTheChestStays()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => Dump().Contains("moneyWidget/ChestButton"), FirstRun);

            // The bank's "Gold for crystals" twice spends the 20 crystals; the chest starts, and its boost (5) opens the bank.
            MyPlayerManager player = SingletonManager.Get<MyPlayerManager>();
            Type("click BankButton", "frames 30", "click buyGameMoneyBtn#1", "frames 200", "click buyGameMoneyBtn#1");
            for (int i = 0; i < 40 && player.model.CrystalsAmount > 0; i++)
            {
                Frames(30);
            }
            Assert.Equal(0, player.model.CrystalsAmount);
            Type("click BankWindowProject/closeButton", "frames 30", "click moneyWidget/ChestButton", "frames 5",
                "click slotItem(Clone)/button", "frames 30", "click slotItem(Clone)/button", "frames 30");
            Assert.Contains("window BankWindowProject", Dump());
            RewardChest chest = Assert.Single(SingletonManager.Get<ChestsManager>().RewardChests);
            Assert.Equal(RewardChestState.Opening, chest.state);
        }
    }
}
