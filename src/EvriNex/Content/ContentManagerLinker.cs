/*
 * Once content data is loaded, points localisation lookups at the loaded language texts and fills
 * derived fields on content entries. Shop items are linked to the artikul their entity_id names,
 * and the hand artikul is resolved from the engine constants. Every artikul also gets its ranged
 * and autofire flags. OnDataLoaded reads GameEngineContentMap tables directly, so they must
 * already be populated.
 */
using SolleTo.Content;
using EvriNex;
using EvriNex.Chests;
using System;

namespace EvriNex.Content {
    public class ContentManagerLinker : PermanentSingleton {
        public ContentManagerLinker() {
        }

        /// <summary>
        /// Returns null, not the key, when the texts table is absent, the key is unknown or its
        /// text is empty, leaving any fallback to the caller.
        /// </summary>
        private string LocalisationGetter(string key){
            if (GameEngineContentMap.LangTexts != null)
            {
                LangTextsEntries lte;
                if (GameEngineContentMap.LangTexts.TryGetValue(key, out lte))
                {
                    if (!string.IsNullOrEmpty(lte.text))
                    {
                        return lte.text;
                    }
                }
            }

            return null;
        }

        public override void OnDataLoaded() {
            Localisations.Getter = LocalisationGetter;
            foreach (var item in GameEngineContentMap.ShopItems.Values) {
                int artikulId;
                // A shop item whose entity_id is not an integer, or names no known artikul, is
                // left unlinked, and its artikul, title and requiredLevel stay untouched.
                if (int.TryParse(item.entity_id, out artikulId)) {
                    ArtikulsEntries artikul;
                    if (GameEngineContentMap.Artikuls.TryGetValue(artikulId, out artikul)) {
                        item.artikul = artikul;
                        // Worked: an item with min_level 5 that sells an artikul with min_level 8
                        // requires level 8.
                        item.requiredLevel = Math.Max(item.min_level, item.artikul.min_level);
                        item.title = item.artikul.title;
                        item.artikulId = item.artikul.id;
                    }
                }
            }

            GameEngineContentMap.EngineConstants.handArtikul = GameEngineContentMap.Artikuls[GameEngineContentMap.EngineConstants.HAND_ARTICUL_ID];
            GameEngineContentMap.EngineConstants.handArtikul.isHand = true;

            foreach (var item in GameEngineContentMap.Artikuls.Values) {
                // Slot types 3, 9, 10 and 11 count as not ranged. Every other slot type, including
                // unlisted ones, is ranged and allows autofire.
                bool isRanged = item.artikul_slot_type != 3 &&
                                item.artikul_slot_type != 9 &&
                                item.artikul_slot_type != 10 &&
                                item.artikul_slot_type != 11;
                item.isAutofireAvailable = isRanged;
                item.ranged = isRanged;
            }
        }
    }
}
