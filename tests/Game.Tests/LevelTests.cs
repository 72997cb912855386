using System.Linq;
using EvriNex.Managers;
using EvriNex.Player;
using Game.GameStates;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class LevelTests : BootedGameTest
    {
        private static void BootToLobby()
        {
            new GameObject("Executer").AddComponent<Executer>();
            BootUntil(() => Dump().Contains("moneyWidget/ChestButton"), FirstRun);
        }

        // From the lobby, a tap on the trophy its view looks at (the Quarry's) and the level's start.
        private static void BootToTheQuarry()
        {
            BootToLobby();
            Type("tap 900 360", "frames 10", "click startButton");
            BootUntil(() => Dump().Contains("meleeSlots/BLOCK_1"));
        }

        // The blocks' slot: the new player's 16 dirt blocks.
        private static int Dirt()
        {
            return SingletonManager.Get<SlotManager>().slots.Values.SelectMany(s => s).Single(s => s.name == "p8" && s.artikul == 20).count;
        }

        [Fact]
        public void ATapOnTheTrophyOpensTheLevelWhoseStartSpendsEnergyOrOpensTheEnergyPurchaseAndTheMenuExitLeavesIt()
        {
            BootToLobby();

            // The lobby's view looks at the trophy of level 2: a tap on it opens the level's window.
            Type("tap 900 360", "frames 10");
            Assert.Contains("window LevelWindow", Dump());
            Assert.Equal("Quarry", Label("UILevelWindow/title"));

            // Without energy the start opens the energy purchase and the player stays in the lobby.
            PlayerDataManager data = SingletonManager.Get<PlayerDataManager>();
            while (data.EnergyCurrent > 0)
            {
                data.TryUseEnergy();
            }
            Type("click startButton", "frames 60");
            Assert.Contains("window BuyLifeWindow", Dump());
            Assert.Null(SingletonManager.Get<LevelsManager>().currentLevelStatus);

            // The purchase's buy pays its crystals for one energy and closes.
            MyPlayerStatsModel model = SingletonManager.Get<MyPlayerManager>().model;
            int crystals = model.CrystalsAmount;
            Type("click buyButton", "frames 60");
            Assert.Equal(1, (int)data.EnergyCurrent);
            Assert.Equal(crystals - 5, model.CrystalsAmount);
            Assert.DoesNotContain("window BuyLifeWindow", Dump());

            // With one energy the start spends it and loads the level.
            Type("tap 900 360", "frames 10", "click startButton");
            BootUntil(() => Dump().Contains("meleeSlots/BLOCK_1"));
            Assert.Equal(2, SingletonManager.Get<LevelsManager>().currentLevelStatus.levelId);
            Assert.Equal(0, (int)SingletonManager.Get<PlayerDataManager>().EnergyCurrent);

            // The battle menu's exit leaves the level to the lobby.
            Type("click UIBattleHudProject/menuButton", "frames 10", "click exitBattle", "frames 10", "click okBtn");
            BootUntil(() => Dump().Contains("moneyWidget/ChestButton"));
            Assert.True(SingletonManager.Contains<LobbyGameState>());
        }

        [Fact]
        public void ADugBlocksLootReachesASlotAndTheServerAndTheFinishCompletesTheLevelWithItsStars()
        {
            BootToTheQuarry();
            Assert.Equal(16, Dirt());

            // The player walks to the quarry's wall and digs the block at eye level: its loot falls
            // by the player, who takes it into the blocks' slot.
            Type("key W 60", "frames 60", "key V 80", "frames 90");
            Assert.Equal(17, Dirt());
            Assert.Equal("17", Label("meleeSlots/BLOCK_1/value"));

            // Through the gap, past the secret chest, to the flag: the level is completed.
            Type("key W 150", "key Space", "frames 160");
            Assert.Contains("window LevelCompletedWindow", Dump());

            // Back in the lobby, the slots come from the server, which took the loot; the trophy has
            // the level's three stars (finished, within the two-star time, the secret chest taken).
            Type("click finishButton");
            BootUntil(() => Dump().Contains("moneyWidget/ChestButton"));
            Assert.Equal(17, Dirt());
            Assert.Equal(3, SingletonManager.Get<LevelsManager>().levels[2].Status.stars);
            Assert.Contains(SingletonManager.Get<ShapeManagerIndiana>().starsViews, v => v.GameObject != null);

            // The next run reads the saved slots back with their counts, before the server's sync.
            Restart();
            new GameObject("Executer").AddComponent<Executer>();
            BootUntil(() => SingletonManager.Contains<PlayerDataSaver>());
            Assert.Contains(SingletonManager.Get<PlayerDataSaver>().PlayerSaveData.slotsArray, s => s.name == "p8" && s.count == 17);
        }

        [Fact]
        public void ThePlayerBuildsUntilNoBlockIsLeftWithNoRifleToFallBackOn()
        {
            BootToTheQuarry();
            var exceptions = ExceptionsDuring(() =>
            {
                Type("key W 18", "frames 30", "click BLOCK_1", "frames 10");
                for (int i = 0; i < 30 && Label("meleeSlots/BLOCK_1/value") != "0"; i++)
                {
                    Type("tap 900 360", "frames 20", "key S 12", "frames 20");
                }
            });
            Assert.Equal("0", Label("meleeSlots/BLOCK_1/value"));
            Assert.Empty(exceptions);
        }

        [Fact]
        public void EnergyBoughtInALevelPaysItsCrystalsToTheLevelsMoney()
        {
            BootToLobby();
            PlayerDataManager data = SingletonManager.Get<PlayerDataManager>();
            while (data.EnergyCurrent > 1)
            {
                data.TryUseEnergy();
            }

            // The level Canyon's time is up; the respawn, with no energy left, opens the purchase.
            Type("drag 700 360 1270 360 30", "drag 700 360 900 360 30", "frames 40", "tap 900 360", "frames 10", "click startButton");
            BootUntil(() => Dump().Contains("meleeSlots/BLOCK_1"));
            Type("frames 1300", "click respawnButton", "frames 60");
            Assert.Contains("window BuyLifeWindow", Dump());
            MyPlayerStatsModel model = SingletonManager.Get<MyPlayerManager>().model;
            int crystals = model.CrystalsAmount;
            Type("click buyButton", "frames 60");
            Assert.Equal(crystals - 5, model.CrystalsAmount);
        }

        [Fact]
        public void WhereTheLevelAllowsDiggingByHandTheBareHandBreaksADirtBlock()
        {
            BootToTheQuarry();

            // The pickaxe in hand wears out and leaves the bare hand.
            SlotManager slots = SingletonManager.Get<SlotManager>();
            Assert.Equal(10, (int)slots.SelectedSlot.artikul);
            slots.SelectedSlot.wear = slots.SelectedSlot.wearMax;
            slots.UpdateSelectedSlotWear();

            // At the quarry's wall the hand's hits break the block at eye level; its loot is taken.
            Type("key W 60", "frames 70", "key V 80", "frames 90");
            Assert.Equal(17, Dirt());
        }

        [Fact]
        public void ABlockInHandDigsAtTheBareHandsPace()
        {
            BootToTheQuarry();

            // A block is no tool: its hits at the quarry's wall come at the hand's delay, so half a
            // second of digging breaks nothing and the hand's time breaks the one block.
            Type("click meleeSlots/BLOCK_1", "frames 30", "key W 60", "frames 70", "key V 30", "frames 90");
            Assert.Equal(16, Dirt());
            Type("key V 80", "frames 90");
            Assert.Equal(17, Dirt());
        }
    }
}
