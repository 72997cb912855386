/*
 * Checks that buying a skin only sends a request, and that the skin counts as owned only when the
 * server's confirmation arrives through SkinBought. It also checks that a skin hidden from the
 * shop cannot be bought. The skin table is static content, so it is filled before the manager
 * reads it.
 */
using System.Collections.Generic;
using EvriNex.Content;
using EvriNex.Managers;
using Xunit;

namespace Game.Tests
{
    public class PlayerSkinsTests
    {
        [Fact]
        public void SkinIsOwnedOnceTheServerConfirmsThePurchase()
        {
            GameEngineContentMap.Skins = new Dictionary<int, SkinsEntries>
            {
                { 1, new SkinsEntries { id = 1, money_type = 1, money_cnt = 10 } },
                { 2, new SkinsEntries { id = 2, hide_default = 1 } }
            };
            var skins = new PlayerSkinsManager();
            // An empty array of owned ids means no skin starts bought.
            skins.FillSkinIds(new int[0]);
            int requested = 0, boughtEvents = 0;
            skins.BuySkinRequested += id => requested = id;
            skins.OnSkinBought += () => boughtEvents++;

            Assert.True(skins.TryBuySkin(1));
            Assert.Equal(1, requested);
            // TryBuySkin returns true and raises BuySkinRequested with the id, but ownership waits
            // for the confirmation.
            Assert.False(skins.GetSkinEntry(1).isBought);

            skins.SkinBought(1);
            Assert.True(skins.GetSkinEntry(1).isBought);
            Assert.Equal(1, boughtEvents);
            // Once skin 1 is owned, a second purchase is refused, and OnSkinBought has fired
            // exactly once.
            Assert.False(skins.TryBuySkin(1));

            // A skin hidden from the shop comes only from gotcha boxes.
            Assert.False(skins.TryBuySkin(2));
            // Skin 2 has hide_default = 1, so its entry is looked up through the gotcha entries,
            // where it is not bought either.
            Assert.False(skins.GetGotchaSkinEntry(2).isBought);
        }
    }
}
