/*
 * After content loads, links content rows to each other in place. Each shop item's artikul gets a
 * back-reference to the item, artikul skills are attached to their artikuls, and shop items are
 * chained to the shop item of their artikul's upgrade. Shop-item linking runs first because the
 * upgrade pass reads artikul.shopItem.
 */
using EvriNex.Content;
using SolleTo.Infrastructure;

namespace Game.Content {

    public class ContentManagerLinkerProject : PermanentSingleton {

        public override void OnDataLoaded () {
            ProcessingLinkShopItemArtikul();
            ProcessingLinkUpgradeShopItems();
            ProcessingLinkArtikulSkills();
        }

        private void ProcessingLinkArtikulSkills () {
            var artikulSkills = global::Content.ContentMap.ArtikulSkills.Values;
            foreach (var artikulSkill in artikulSkills) {
                ArtikulsEntries artikul;
                // Skill rows whose artikul_id is not in Artikuls are skipped; the rest are added
                // under their skill_id.
                if(!GameEngineContentMap.Artikuls.TryGetValue(artikulSkill.artikul_id, out artikul)) continue;
                artikul.skills.Add(artikulSkill.skill_id, artikulSkill);
            }
        }

        private void ProcessingLinkShopItemArtikul ()
        {
            var shopItems = GameEngineContentMap.ShopItems.Values;
            foreach (var shopItem in shopItems)
            {
                var artikul = shopItem.artikul;
                if (artikul != null)
                {
                    // If several shop items share one artikul, the last one visited wins.
                    artikul.shopItem = shopItem;
                }
            }
        }

        private void ProcessingLinkUpgradeShopItems ()
        {
            var shopItems = GameEngineContentMap.ShopItems.Values;
            foreach (var shopItem in shopItems)
            {
                // Items that already have an upgrade are left alone. Otherwise, if item A's
                // artikul has upgrade_id 5 and artikul 5 has shop item B, then A.upgrade is B and
                // B.downgrade is A.
                if (shopItem.upgrade != null)
                {
                    continue;
                }

                if (shopItem.artikul == null || shopItem.artikul.upgrade_id == 0)
                {
                    continue;
                }

                ArtikulsEntries upgradeArtikul;
                if (!GameEngineContentMap.Artikuls.TryGetValue(shopItem.artikul.upgrade_id, out upgradeArtikul))
                {
                    continue;
                }

                if (upgradeArtikul.shopItem == null)
                {
                    continue;
                }

                shopItem.upgrade = upgradeArtikul.shopItem;
                upgradeArtikul.shopItem.downgrade = shopItem;
            }
        }
    }
}
