using System.IO;
using Game.GameStates;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Leaving a match from the battle menu, as a player does from the lobby's fight button.
    /// </summary>
    [Collection("PlayerLoop")]
    public class BattleExitTests : BootedGameTest
    {
        [Fact]
        public void BattleMenuExitAsksNoStaysYesLeavesToTheLobby()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => SingletonManager.Contains<LobbyGameState>() && Dump().Contains("pvpButton"), FirstRun);
            Click("pvpButton");
            BootUntil(() => SingletonManager.Contains<TeamPvpGameState>() && Dump().Contains("UIBattleHudProject/menuButton"));

            // The battle menu's exit asks first: the question's ok and no buttons show.
            Click("UIBattleHudProject/menuButton");
            Frames(10);
            Click("exitBattle");
            Frames(10);
            Assert.Contains("ExitPvpWindow/container/UIExitPvpWindow/verticalLayout/okBtn", Dump());
            Click("noBtn");
            Frames(60);
            Assert.True(SingletonManager.Contains<TeamPvpGameState>());
            Assert.DoesNotContain("okBtn", Dump());

            Click("UIBattleHudProject/menuButton");
            Frames(10);
            Click("exitBattle");
            Frames(10);
            // As after the match's end (fin_instance), the socket idles: the exit's reply still comes.
            SingletonManager.Get<CraftyNetworkEngine.Sockets.SocketsOnlineManager>().Idle = true;
            Click("okBtn");
            BootUntil(() => SingletonManager.Contains<LobbyGameState>() && Dump().Contains("pvpButton"));
            Assert.True(SingletonManager.Contains<LobbyGameState>());
            Assert.False(SingletonManager.Contains<TeamPvpGameState>());
        }

        private static void Click(string button)
        {
            var output = new StringWriter();
            PlayerLoop.Execute("click " + button, output);
            Assert.StartsWith("clicked", output.ToString());
        }
    }
}
