/*
 * Builds a slots_kits table and a game_constants table by hand, passes them through an AMF write
 * and read, and loads them with ContentMap.SetValues. The test then reads typed entries from
 * ContentMap's static tables.
 */
using Content;
using Interlace.Amf;
using Xunit;

namespace Game.Tests
{
    public class ContentMapTests
    {
        [Fact]
        public void TablesFromAmfReadBackThroughEntries()
        {
            var kit = new AmfObject();
            kit.Properties["id"] = 4;
            kit.Properties["number"] = 2;
            // Sent as a string, yet read back as the int 7.
            kit.Properties["need_lvl"] = "7";
            kit.Properties["money"] = 300;
            var kits = new AmfArray();
            kits.DenseElements.Add(kit);

            var constants = new AmfObject();
            constants.Properties["TUTORIAL_LEVEL_ID"] = 31;
            constants.Properties["SHOP_SKILL_HEADSHOT"] = 0.75;
            var settings = new AmfArray();
            settings.DenseElements.Add(constants);

            var root = new AmfArray();
            root.AssociativeElements["slots_kits"] = kits;
            root.AssociativeElements["game_constants"] = settings;
            AmfArray received = AmfReader.Read(AmfWriter.Write(root));

            new ContentMap().SetValues(received.AssociativeElements);

            SlotsKitsEntries entry = ContentMap.SlotsKits[4];
            Assert.Equal(2, entry.number);
            Assert.Equal(7, entry.need_lvl);
            Assert.Equal(300, entry.money);
            // money_type and WEAPON_RELOAD_CHANGE_AMMO_LIMIT were never sent, so these asserts pin
            // their defaults, 0 and 5. Inapps stays empty because its table is absent.
            Assert.Equal(0, entry.money_type);
            Assert.Equal(31, ContentMap.GameConstants.TUTORIAL_LEVEL_ID);
            Assert.Equal(0.75f, ContentMap.GameConstants.SHOP_SKILL_HEADSHOT);
            Assert.Equal(5, ContentMap.GameConstants.WEAPON_RELOAD_CHANGE_AMMO_LIMIT);
            Assert.Empty(ContentMap.Inapps);
        }
    }
}
