using System.IO;
using EvriNex.Player;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class ShopTests : BootedGameTest
    {
        [Fact]
        public void ArmourTabCardIsCentredAndBoughtWithGameMoney()
        {
            // Boots to the lobby as BootTests does, then opens the shop as a player does.
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => Dump().Contains("UILobbyPanel/shopButton"), FirstRun);
            MyPlayerManager player = SingletonManager.Get<MyPlayerManager>();
            int money = player.model.GameMoneyAmount;

            // The shop's view gives the head tabs, the carousel that centres a card and the button
            // templates: the armour tab centres the Helmet, whose Buy button asks 200 game money.
            Click("shopButton");
            Click("Armors");
            Assert.Contains("UIShopHudProject/buttons/grid/Buy(Clone)/label2: 200", Dump());

            Click("Buy(Clone)");
            for (int i = 0; i < 20 && player.model.GameMoneyAmount == money; i++)
            {
                Frames(30);
            }
            Assert.Equal(money - 200, player.model.GameMoneyAmount);
            // Bought and equipped: the card now offers its upgrade instead.
            Frames(30);
            Assert.Contains("UIShopHudProject/buttons/grid/ToUpgrade(Clone) ", Dump());
        }

        private static void Click(string button)
        {
            var output = new StringWriter();
            PlayerLoop.Execute("click " + button, output);
            Assert.StartsWith("clicked", output.ToString());
            Frames(60);
        }
    }
}
