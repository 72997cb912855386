/*
 * Shows a bonus as a title and a button. InitWidget writes the title from the bonus and wires the
 * button to pass the stored bonus to the given callback.
 */
namespace Game.Gui
{
    using System;
    using UnityEngine;

    using EvriNex.Content;

    public class UIBonusItemWidget : MonoBehaviour
    {
        public UITexture image;
        public UILabel   title;
        public UIButton  button;

        private BonusItem _bonusItem;
        
        public void InitWidget(BonusItem bonusItem, Action<BonusItem> OnBonusClicked)
        {
            SetText(bonusItem);
            
            _bonusItem = bonusItem;

            // The lambda reads the _bonusItem field at click time, so it passes whichever bonus
            // the latest InitWidget stored.
            ButtonSet.Up(button, () => OnBonusClicked(_bonusItem), ButtonSetGroup.HudButtons, true, false);
        }

        private void SetText(BonusItem bonusItem)
        {
            string result = string.Empty;
            // An artikul shows its catalog title only when count is exactly 1 and the entry
            // exists, and "x count" otherwise. A skin shows its title, or stays blank when it
            // isn't found. Both money types and any other type show "x count".
            switch(bonusItem.bonusItemType)
            {
                case BonusItemType.Artikul:
                {
                    ArtikulsEntries entry;
                    GameEngineContentMap.Artikuls.TryGetValue((int)bonusItem.artikulId, out entry);

                    if(entry != null && bonusItem.count == 1)
                    {
                        result = entry.title;
                    }
                    else
                    {
                        result = GetCount(bonusItem.count);
                    }
                  
                    break;
                }
                case BonusItemType.Skin:
                {
                    SkinsEntries entry;
                    GameEngineContentMap.Skins.TryGetValue((int)bonusItem.artikulId, out entry);

                    if(entry != null)
                    {
                        result = entry.title;
                    }
                    break;
                }
                    case BonusItemType.MoneyGame:
                {
                    result = GetCount(bonusItem.count);
                    break;
                }

                    case BonusItemType.MoneyReal:
                {
                    result = GetCount(bonusItem.count);
                    break;
                }

                default:
                {
                    result = GetCount(bonusItem.count);
                    break;
                }
            }

            title.text = result;
        }

        /// <summary>
        /// Formats a count with an "x " prefix, e.g. 3 becomes "x 3".
        /// </summary>
        private string GetCount(int count)
        {
            return string.Format("x {0}", count);
        }
    }
}
