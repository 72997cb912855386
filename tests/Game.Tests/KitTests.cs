using System.Linq;
using EvriNex.Managers;
using EvriNex.Player;
using Game.Gui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class KitTests : BootedGameTest
    {
        [Fact]
        public void InventoryKitIsBoughtAndSwitched()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => Dump().Contains("arsenalButton"), FirstRun);
            MyPlayerManager player = SingletonManager.Get<MyPlayerManager>();
            Assert.Equal(1, player.model.CurrentSlotsKit);

            // The inventory lists the content's kits; kit 2 (500 of money 2) is not bought yet.
            UnityStandIn.PlayerLoop.Execute("click arsenalButton", System.IO.TextWriter.Null);
            Frames(10);
            KitSlot kit2 = Object.FindObjectsOfType<KitSlot>().Single(kit => kit.kitId == 2 && kit.gameObject.activeInHierarchy);
            Assert.True(kit2.needBuy);

            // Only the next kit is offered: kit 3 (20 of money 1, level 2) shows as locked and its click asks nothing.
            Type("click kitsGrid/3", "frames 10");
            Assert.Equal("Kit 3: Locked", Label("kitsGrid/3/kitNotAvailable/descriptionNotAvailable"));
            Assert.Equal("", Label("UIDialogWindow/message"));

            // Its click (the slot's button, named by the kit's number) asks first, at its own price; yes buys it.
            UnityStandIn.PlayerLoop.Execute("click kitsGrid/2", System.IO.TextWriter.Null);
            Frames(10);
            Assert.Equal("Buy a new kit for 500?", Label("UIDialogWindow/message"));
            UnityStandIn.PlayerLoop.Execute("click UIDialogWindow/okButton", System.IO.TextWriter.Null);
            Frames(60);
            Assert.False(kit2.needBuy);
            Assert.Contains(SingletonManager.Get<SlotManager>().SlotsKits, slot => slot.kitId == 2);
            // Kit 3 is the next now, but a level 1 player is not offered it.
            Type("click kitsGrid/3", "frames 10");
            Assert.Equal("", Label("UIDialogWindow/message"));

            // A bought kit's click makes it the player's kit.
            UnityStandIn.PlayerLoop.Execute("click kitsGrid/2", System.IO.TextWriter.Null);
            Frames(60);
            Assert.Equal(2, player.model.CurrentSlotsKit);
        }
    }
}
