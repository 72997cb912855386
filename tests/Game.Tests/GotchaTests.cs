using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class GotchaTests : BootedGameTest
    {
        [Fact]
        public void GotchaWheelRevealsItsPrizeAndTheMoneyShowsIt()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => Dump().Contains("UILobbyGotchaWidget/buttonChest "), FirstRun);
            PlayerLoop.Execute("click UILobbyGotchaWidget/buttonChest", TextWriter.Null);
            Frames(30);
            int before = int.Parse(Label("UILobbyGotchaHud/moneyWidget/realMoneyValue"));

            // The first opening is free; the server gives the wheel's bonus (100 gold first), the
            // wheel spins to it and the prize is revealed, the money held until the reveal is closed.
            PlayerLoop.Execute("click openGotcha", TextWriter.Null);
            for (int i = 0; i < 20 && !Dump().Contains("/cross "); i++)
            {
                Frames(60);
            }
            Assert.StartsWith("100 ", Label("moneyGame(Clone)/dt1Text"));
            Assert.Equal(before, int.Parse(Label("UILobbyGotchaHud/moneyWidget/realMoneyValue")));

            while (Dump().Contains("/cross "))
            {
                PlayerLoop.Execute("click cross", TextWriter.Null);
                Frames(2);
            }
            Frames(30);
            Assert.Contains("UILobbyGotchaHud/openGotcha ", Dump());
            Assert.Equal(before + 100, int.Parse(Label("UILobbyGotchaHud/moneyWidget/realMoneyValue")));
        }
    }
}
