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

            // Its click (the slot's button, named by the kit's number) asks first; yes buys it.
            UnityStandIn.PlayerLoop.Execute("click kitsGrid/2", System.IO.TextWriter.Null);
            Frames(10);
            UnityStandIn.PlayerLoop.Execute("click UIDialogWindow/okButton", System.IO.TextWriter.Null);
            Frames(60);
            Assert.False(kit2.needBuy);
            Assert.Contains(SingletonManager.Get<SlotManager>().SlotsKits, slot => slot.kitId == 2);

            // A bought kit's click makes it the player's kit.
            UnityStandIn.PlayerLoop.Execute("click kitsGrid/2", System.IO.TextWriter.Null);
            Frames(60);
            Assert.Equal(2, player.model.CurrentSlotsKit);
        }
    }
}
