using System.Linq;
using EvriNex;
using EvriNex.Managers;
using EvriNex.Models;
using EvriNex.Player;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class WeaponTests : BootedGameTest
    {
        [Fact]
        public void PlayerWalksAndItsShotAtTheOpponentIsSentAsAHitAndAnswered()
        {
            // From the lobby into a match against the server's opponent.
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => Dump().Contains("/pvpButton "), FirstRun);
            // The player buys the shop's first rifle (an automatic: the battle HUD starts on it).
            Type("click shopButton", "frames 90", "click Buy(Clone)", "frames 120", "click backButtonWidget", "frames 60", "click pvpButton");
            MyPlayerManager me = SingletonManager.Get<MyPlayerManager>();
            PlayerModelsHolder players = null;
            BootUntil(() => me.model.EnableInput && SingletonManager.TryGet(out players) && players.models.Values.Any(m => !m.IsMyPlayer && m.HasPosition));
            PlayerStatsModel opponent = players.models.Values.Single(m => !m.IsMyPlayer);
            Assert.Equal(opponent.HealthMax, opponent.HealthCurrent);

            // W walks the player forward (its spawn faces 45 degrees) on the ground; the model
            // holds the position that the match socket sends.
            Vector3 start = me.model.Position;
            PlayerLoop.Execute("key W", System.IO.TextWriter.Null);
            Frames(3);
            Assert.True(me.model.Position.x > start.x && me.model.Position.z > start.z, me.model.Position.ToString());
            Assert.Equal(start.y, me.model.Position.y);

            // The rifle in hand, the melee slot's press (X) strikes with the pickaxe, then the
            // rifle comes back when its cooldown ends.
            Assert.Equal(4, me.model.SelectedArtikul);
            var actions = new System.Collections.Generic.List<int>();
            SingletonManager.Get<GameEngineHudBroadcaster>().OnActionChanged += actions.Add;
            Type("key X", "frames 60");
            Assert.Contains(1, actions);
            Assert.Equal(4, me.model.SelectedArtikul);

            // Auto-fire on (the saved setting), the player keeps the crosshair on the opponent's
            // body until the server's answer to the hit comes.
            MyPlayerInputController controller = me.entity.Controller;
            for (int i = 0; i < 600 && opponent.HealthCurrent == opponent.HealthMax; i++)
            {
                Vector3 look = opponent.Position + Vector3.up * 1.2f - controller.EyesTransform.position;
                controller.GameObject.transform.eulerAngles = new Vector3(0f, Quaternion.LookRotation(look).eulerAngles.y, 0f);
                controller.EyesTransform.localEulerAngles = new Vector3(Quaternion.LookRotation(look).eulerAngles.x, 0f, 0f);
                Frames(1);
            }
            Assert.InRange(opponent.HealthCurrent, 1, opponent.HealthMax - 1);
        }

        [Fact]
        public void ANewPlayersWeaponSelectorTapBringsThePistolInHand()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => Dump().Contains("/pvpButton "), FirstRun);
            MyPlayerManager me = SingletonManager.Get<MyPlayerManager>();
            Type("click pvpButton");
            BootUntil(() => me.model.EnableInput && Dump().Contains("/weaponSelector "));
            // The pickaxe in hand (no automatic weapon), the pistol in its slot.
            Assert.Equal(10, me.model.SelectedArtikul);
            Type("click weaponSelector", "frames 60");
            Assert.Equal(2, me.model.SelectedArtikul);
        }

        [Fact]
        public void TwoGrenadesBoughtAreThrownAndLeaveTheSlotAndTheServer()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => Dump().Contains("/pvpButton "), FirstRun);
            Type("click shopButton", "frames 60", "click Consumables", "frames 60", "click Tab7", "frames 60", "click Buy(Clone)", "frames 120", "click Buy(Clone)");
            BootUntil(() => Label("UIShopHudItem/amount") == "x2");
            Type("click backButtonWidget", "frames 60", "click pvpButton");
            MyPlayerManager me = SingletonManager.Get<MyPlayerManager>();
            BootUntil(() => me.model.EnableInput && Label("grenadeSlot/value") == "2");

            // Each throw (G) takes one; after the second the grenade slot is empty and goes.
            Type("key G", "frames 90");
            Assert.Equal("1", Label("grenadeSlot/value"));
            Type("key G", "frames 90");
            Assert.DoesNotContain("/grenadeSlot ", Dump());

            // Back in the lobby the slots are the server's: it took both grenades.
            Type("click UIBattleHudProject/menuButton", "frames 10", "click exitBattle", "frames 10", "click okBtn");
            BootUntil(() => SingletonManager.Contains<Game.GameStates.LobbyGameState>() && Dump().Contains("/pvpButton "));
            Assert.DoesNotContain(SingletonManager.Get<SlotManager>().slots.Values.SelectMany(s => s), s => s.artikul == 41 && s.count > 0);
        }
    }
}
