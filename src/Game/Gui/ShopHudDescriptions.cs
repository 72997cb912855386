/*
 * Shows a short description for a shop item using three templates. Index 0 holds plain description
 * text, index 1 an icon with localized text, and index 2 a positioned label set by Show. Setup
 * hides everything and stops there for skins and weapon-slot items. Otherwise it picks at most one
 * line from a fixed priority chain: damage radius, then aid-kit HP, then the skill categories in
 * order, with the raw description as the fallback. Setup also records the slot type, which
 * ShowIconDescription and Show use to choose grenade keys and, in Show, the horizontal offset.
 */
using System.Collections.Generic;
using SolleTo.Utils;
using EvriNex.Content;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudDescriptions : MonoBehaviour
    {
        public ShopHudDescription[] templates;

        private ArtikulSlotType _slotType;
        private TextureCacheHolder _cacheHolder;
        
        /// <summary>
        /// Slot types whose items get no description line from Setup.
        /// </summary>
        private List<ArtikulSlotType> weaponSlots = new List<ArtikulSlotType> {
            ArtikulSlotType.AUTOMATIC,
            ArtikulSlotType.SNIPER,
            ArtikulSlotType.ROCKET_LAUNCHER,
            ArtikulSlotType.PISTOL,
            ArtikulSlotType.SHOTGUN,
            ArtikulSlotType.MELEE
        };
        
        public void Setup(ShopItemData shopItem)
        {
            Hide();
            
            // ShowIconDescription loads icons through this cache, so it relies on Setup having
            // run.
            SingletonManager.TryGet(out _cacheHolder);
            
            if (shopItem.isSkin)
            {
                // Skins stop here, before shopData is read, with the plain text row hidden.
                templates[0].gameObject.SetActive(false);
                return;
            }
            
            _slotType = (ArtikulSlotType) shopItem.shopData.artikul.artikul_slot_type;
            
            ArtikulsEntries data = shopItem.shopData.artikul;

            if (weaponSlots.Contains(_slotType))
            {
                templates[0].gameObject.SetActive(false);
                return;
            }
            else
            {
                // Both branches hide the plain text row; only the final fallback turns it back on.
                templates[0].gameObject.SetActive(false);
            }

            // Branches are exclusive. An item with both ARMOR_BULLET and ARMOR_AOE skills shows
            // only the bullet line, and an item with a damage radius above zero shows the area
            // icon whatever its skills.
            if (data.weapon_damage_radius > 0f)
            {
                ShowIconDescription("icon_aoe");
            }
            else if (data.aid_kit_hp > 0)
            {
                // Here the item's description is passed as the custom localization key.
                ShowIconDescription("plus_icon", shopItem.shopData.description);
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ARMOR_BULLET))
            {
                ShowIconDescription("icon_armor_bullet");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ARMOR_AOE))
            {
                ShowIconDescription("icon_armor_aoe");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ARMOR_MOVE))
            {
                ShowIconDescription("icon_armor_run");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ARMOR_HEADSHOT))
            {
                ShowIconDescription("icon_headshot", "ui.shop.skill.icon_armor_headshot");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.GRENADES))
            {
                ShowIconDescription("icon_distance_damage");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.GRENADES_DAMAGE))
            {
                ShowIconDescription("icon_bomb");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.CRITICAL_DAMAGE))
            {
                ShowIconDescription("icon_critical");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.DAMAGE_TAKEN))
            {
                ShowIconDescription("icon_berserk");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.SNIPER))
            {
                ShowIconDescription("icon_sniper");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.SNIPER_DAMAGE))
            {
                ShowIconDescription("icon_sniper_damage");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.FIRE_RANGE))
            {
                ShowIconDescription("icon_forced_shot");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.FIRE_RATE))
            {
                ShowIconDescription("icon_cooldown_shot");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ADD_HEALTH))
            {
                ShowIconDescription("icon_add_health");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.VAMPIRE))
            {
                ShowIconDescription("icon_vampire");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.WEAPON_MELEE))
            {
                ShowIconDescription("icon_melee_damage");
            }
            else if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.DOT_DAMAGE))
            {
                ShowIconDescription("icon_dot_damage");
            }
            else if (!string.IsNullOrEmpty(shopItem.shopData.description) && !shopItem.shopData.description.Contains("shop_items"))
            {
                templates[0].gameObject.SetActive(true);
                templates[0].label.text = shopItem.shopData.description;
            }
        }
        
        /// <summary>
        /// Builds the key as ui.shop.skill.&lt;icon&gt;, or ui.shop.skill.&lt;icon&gt;.grenade for
        /// grenade slots; for example, icon_bomb on a grenade gives
        /// ui.shop.skill.icon_bomb.grenade. Outside grenades, a custom key is localized first and
        /// that text is passed to Localize again. Grenade slots ignore the custom key.
        /// </summary>
        private void ShowIconDescription(string icon, string customLocalKey = "")
        {
            bool useCustomLocal = !string.IsNullOrEmpty(customLocalKey);

            string localKey = _slotType != ArtikulSlotType.GRENADE ? 
                (!useCustomLocal ? $"ui.shop.skill.{icon}" : UtilsLocalization.Localize(customLocalKey)) :
                $"ui.shop.skill.{icon}.grenade";
            
            string value = UtilsLocalization.Localize(localKey);

            templates[0].gameObject.SetActive(false);
            
            templates[1].gameObject.SetActive(true);
            templates[2].gameObject.SetActive(false);
            
            templates[1].label.text = value;
            // Label width grows by 20 per character up to 700: 20 characters give 400, and 40
            // characters give 700.
            templates[1].label.width = Mathf.Min(value.Length * 20, 700);
            
            templates[1].icon.mainTexture = _cacheHolder.GetTexture(icon, "Skills", true);
        }

        /// <summary>
        /// Places the positioned label by index. x starts at 636, or 526 for melee slots, and moves
        /// 110 per index, so index 2 on a non-melee slot sits at 856. Uses the slot type from the
        /// last Setup and always returns true.
        /// </summary>
        public bool Show(string icon, string customLocalKey, int index)
        {
            // Hide leaves the plain text row up if it is showing, but hides the icon row.
            Hide();
            
            bool useCustomLocal = !string.IsNullOrEmpty(customLocalKey);
            
            string localKey = _slotType != ArtikulSlotType.GRENADE ? 
                (!useCustomLocal ? $"ui.shop.skill.{icon}" : UtilsLocalization.Localize(customLocalKey)) :
                $"ui.shop.skill.{icon}.grenade";

            float xPos = _slotType != ArtikulSlotType.MELEE ? 636 : 526;
            
            templates[2].transform.localPosition = new Vector3(xPos + index * 110, 0, 0);
            templates[2].label.text = UtilsLocalization.Localize(localKey);
            
            templates[2].gameObject.SetActive(true);

            return true;
        }
        
        public void Hide()
        {
            for (int i = 0; i < templates.Length; i++)
            {
                ShopHudDescription desc = templates[i];

                // Index 0 is skipped only while active, so a fallback description survives calls
                // to Show.
                if (i == 0 && desc.gameObject.activeSelf)
                {
                    continue;
                }

                desc.gameObject.SetActive(false);
            }
        }
    }

}
