/*
 * Shows an artikul bonus: UpdateData, run by the base SetData, looks up the artikul entry for the
 * bonus's artikulId, queues that entry's large icon on a fresh loader and starts loading it into
 * the icon texture, then writes the value label.
 */
namespace Game.Gui
{
    using UnityEngine;

    using EvriNex.Content;
    using EvriNex.Windows;

    using Game.Gui;

    public sealed class UIArtikulBonusItem : UIBaseBonusItem
    {
        public UITexture icon;
        
        public UILabel value;

        private CatalogLoader<CatalogItem> _loader;

        private void Awake()
        {
        }

        public override bool UpdateData()
        {
            _loader = new CatalogLoader<CatalogItem>(0);

            ArtikulsEntries artikulEntry;
            bool isValidArtikul = GameEngineContentMap.Artikuls.TryGetValue((int)_bonusItem.artikulId, out artikulEntry);

            // A missing entry returns false, so SetData leaves the object inactive.
            if (!isValidArtikul)
            {
                return false;
            }

            var uiWidget = gameObject.GetComponent<UIWidget>();
            _loader.Add(uiWidget, icon, _loader.Check(artikulEntry.large_icon, artikulEntry.GetFullLargeIconPath), null, null, true);
            _loader.Load();

            string decorValue = string.Empty;
            // Only these five slot types show "+count", e.g. count 3 gives "+3"; every other slot
            // type leaves the label blank.
            switch ((ArtikulSlotType) artikulEntry.artikul_slot_type)
            {
                case ArtikulSlotType.GRENADE:
                case ArtikulSlotType.AID_KIT:
                case ArtikulSlotType.BLOCK_1:
                case ArtikulSlotType.BLOCK_2:
                case ArtikulSlotType.BLOCK_3:
                    decorValue = "+" + _bonusItem.count; 
                    break;
            }

            value.text = decorValue;

            return true;
        }
    }
}
