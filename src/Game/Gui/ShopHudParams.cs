/*
 * Builds stat rows comparing a shop item with the item in the matching slot, chosen by slot type.
 * The three block slots show durability, ARMOR shows armor, and every other type shows accuracy,
 * mobility, capacity and range. Each Calculate method derives an integer for the item and one for
 * the slot item, using the item's own value when no slot item is given, and passes both to
 * SetupParam. SetupParam fills a row that is reused per icon key through _map until ClearParams.
 * It marks the difference with an up or down arrow or, in upgrade mode, a signed number.
 */
using System.Collections.Generic;
using Content;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Content;
using EvriNex.Managers;
using EvriNex.Models;
using CraftyVoxelEngine.Content;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudParams : MonoBehaviour
    {
        public UIGrid grid;
        public ShopHudParam template;

        private ArtikulsEntries _currArtikulData;
        private ArtikulsEntries _slotArtikulData;
        private bool _isUpgrades = false;
        private Dictionary<string, ShopHudParam> _map = new Dictionary<string, ShopHudParam>();
        
        void Start()
        {
            UnityEvent.OnNextUpdate(() => { grid.enabled = true; });
        }
        
        public void Setup(ArtikulsEntries currArtikulData, ArtikulsEntries slotArtikulData, bool isUpgrades)
        {
            // The template is hidden again on every call; only the clones made by AddParam are
            // visible.
            template.gameObject.SetActive(false);
            
            _currArtikulData = currArtikulData;
            _slotArtikulData = slotArtikulData;
            _isUpgrades = isUpgrades;
            
            // Only an empty map enables the grid here; otherwise existing rows are refreshed in
            // place.
            if (_map.Count == 0)
            {
                grid.enabled = true;
            }
            
            switch ((ArtikulSlotType) currArtikulData.artikul_slot_type)
            {
                case ArtikulSlotType.BLOCK_1:
                case ArtikulSlotType.BLOCK_2:
                case ArtikulSlotType.BLOCK_3:
                    CalculateDurability();
                    break;
                case ArtikulSlotType.ARMOR:
                    CalculateArmor();
                    break;
                default:
                    CalculateAccuracy();
                    CalculateMobility();
                    CalculateCapacity();
                    CalculateRange();
                    break;
            }
        }
        
        /// <summary>
        /// A missing ARMOR skill gives 0 for the item. For the slot item it leaves slotValue equal
        /// to the item's value, so no arrow shows. Expects skills to be non-null on both entries.
        /// </summary>
        void CalculateArmor()
        {
            ArtikulSkillsEntries armorSkill;
            
            int armorValue = 0;
            
            if (_currArtikulData.skills.TryGetValue((ushort) SkillCategories.ARMOR, out armorSkill))
            {
                armorValue = (int) armorSkill.number_val_sum;
            }
            
            int slotValue = armorValue;
            
            if (_slotArtikulData != null)
            {
                if (_slotArtikulData.skills.TryGetValue((ushort) SkillCategories.ARMOR, out armorSkill))
                {
                    slotValue = (int) armorSkill.number_val_sum;
                }
            }
            
            SetupParam(armorValue, slotValue, UtilsLocalization.Localize("ui.shop.param.armor"), "icon_armor");
        }
        
        void CalculateAccuracy()
        {
            // Each 0.1 of spread costs 2 points after truncation: a spread_angle of 0.25 gives 2
            // whole steps and 100 - 4 = 96.
            int value = 100 - 2 * (int) (_currArtikulData.spread_angle / 0.1f);
            int slotValue = _slotArtikulData != null ? 100 - 2 * (int)(_slotArtikulData.spread_angle / 0.1f) : value;
            SetupParam(value, slotValue, UtilsLocalization.Localize("ui.shop.param.accuracy"), "icon_accuracy");
        }

        void CalculateMobility()
        {
            // Evaluated as (10 * slowdown_factor) / 0.1 and then rounded: a factor of 0.2 gives 20
            // and a mobility of 80.
            int value = Mathf.RoundToInt(100f - 10 * _currArtikulData.slowdown_factor / 0.1f);
            int slotValue = _slotArtikulData != null ? Mathf.RoundToInt(100f - 10 * _slotArtikulData.slowdown_factor / 0.1f) : value;
            SetupParam(value, slotValue, UtilsLocalization.Localize("ui.shop.param.mobility"), "icon_mobility");
        }
        
        void CalculateCapacity()
        {
            int value = _currArtikulData.reload_shots;
            int slotValue = _slotArtikulData != null ? _slotArtikulData.reload_shots : value;

            // Items with zero reload_shots get no capacity row; CalculateRange below does the same
            // for zero weapon_range.
            if (value == 0)
            {
                return;
            }
            
            SetupParam(value, slotValue, UtilsLocalization.Localize("ui.shop.param.capacity"), "icon_capacity");
        }
        
        void CalculateRange()
        {
            int value = (int) _currArtikulData.weapon_range;
            int slotValue = _slotArtikulData != null ? (int) _slotArtikulData.weapon_range : value;

            if (value == 0)
            {
                return;
            }
            
            SetupParam(value, slotValue, UtilsLocalization.Localize("ui.shop.param.range"), "icon_range");
        }
        
        void CalculateDurability()
        {
            // Durability comes from the voxel table entry for the item's voxel_id and is passed as
            // both values, so this row shows neither arrow nor difference. An unknown voxel_id
            // adds no row.
            if (VoxelContentMap.Voxels.TryGetValue(_currArtikulData.voxel_id, out VoxelsEntries value))
            {
                SetupParam(value.durability, value.durability, UtilsLocalization.Localize("ui.shop.param.durability"), "icon_durability");
            }
        }

        /// <summary>
        /// value is the item's figure and slotValue the slot item's. A higher value shows arrow_up,
        /// a lower one shows arrow_down, and an equal one hides the arrow. The difference label is
        /// hidden first so a reused row does not keep an old one.
        /// </summary>
        void SetupParam(int value, int slotValue, string title, string icon)
        {
            ShopHudParam param = AddParam(icon);
            
            param.title.text = title;
            param.icon.spriteName = icon;
            param.value.text = value.ToString();

            if (value > slotValue)
            {
                param.arrow.spriteName = "arrow_up";
                param.arrow.gameObject.SetActive(true);
            }
            else if (value < slotValue)
            {
                param.arrow.spriteName = "arrow_down";
                param.arrow.gameObject.SetActive(true);
            }
            else
            {
                param.arrow.gameObject.SetActive(false);
            }
            
            param.diff.gameObject.SetActive(false);
            
            // In upgrade mode a nonzero difference replaces the arrow with text: 90 against 96
            // gives -6, and 96 against 90 gives +6.
            if (_isUpgrades)
            {
                int diff = value - slotValue;

                if (diff != 0)
                {
                    param.diff.text = $"{(diff > 0 ? "+" : "-")}{Mathf.Abs(diff)}";
                    param.diff.gameObject.SetActive(true);
                    param.arrow.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Returns the existing row for a key, so repeated Setup calls update the same widgets. New
        /// rows are cloned from the template and recorded in _map.
        /// </summary>
        ShopHudParam AddParam(string key)
        {
            if (_map.ContainsKey(key))
            {
                return _map[key];
            }
            
            GameObject root = NGUITools.AddChild(grid.gameObject, template.gameObject);
            
            ShopHudParam param = root.GetComponent<ShopHudParam>();

            root.SetActive(true);

            _map.Add(key, param);

            return param;
        }
        
        public void UpdateParams()
        {
        }
        
        public void ClearParams()
        {
            foreach (Transform child in grid.transform)
            {
                Destroy(child.gameObject);
            }
            
            // Destroy acts at frame end, but _map is emptied at once so the next Setup clones new
            // rows.
            _map.Clear();
        }
    }
}
