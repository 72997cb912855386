/*
 * Lists a shop item's skill icons as rows in an NGUI grid. Unlike the single-line description,
 * every matching category adds its own row, in a fixed order starting with ARMOR. Rows are cloned
 * from a hidden template and keyed by icon name in _map, so each key appears at most once.
 * ClearParams removes them all together, and the grid is enabled again to redo the layout.
 */
using System.Collections;
using System.Collections.Generic;
using SolleTo.Utils;
using EvriNex.Content;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudIconParams : MonoBehaviour
    {
        public UIGrid grid;
        public ShopHudIconParam template;

        private TextureCacheHolder _cacheHolder;
        
        /// <summary>
        /// Maps each icon key to its row; cleared with the rows so the next Setup starts fresh.
        /// </summary>
        private Dictionary<string, ShopHudIconParam> _map = new Dictionary<string, ShopHudIconParam>();
        
        void Awake()
        {
            template.gameObject.SetActive(false);
            
            // AddParam loads every row's texture through this cache.
            SingletonManager.TryGet(out _cacheHolder);
        }
        
        void Start()
        {
            // The first layout is deferred until two frames after start-up.
            StartCoroutine(GridReposition());
        }
        
        public void Setup(ShopItemData shopItem)
        {
            ClearParams();
            grid.enabled = true;

            // Skins end here with no rows, after the old rows were cleared.
            if (shopItem.isSkin)
            {
                return;
            }

            ArtikulsEntries data = shopItem.shopData.artikul;

            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ARMOR))
            {
                AddParam("icon_armor_1");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort)SkillCategories.ARMOR_BULLET))
            {
                AddParam("icon_armor_bullet");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ARMOR_AOE))
            {
                AddParam("icon_armor_aoe");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ARMOR_MOVE))
            {
                AddParam("icon_armor_run");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ARMOR_HEADSHOT))
            {
                // Headshot armor uses its own title key instead of one derived from the icon name.
                AddParam("icon_headshot", "ui.shop.skill.icon_armor_headshot");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.GRENADES))
            {
                AddParam("icon_distance_damage");

            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.GRENADES_DAMAGE))
            {
                AddParam("icon_bomb");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.CRITICAL_DAMAGE))
            {
                AddParam("icon_critical");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.DAMAGE_TAKEN))
            {
                AddParam("icon_berserk");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.SNIPER))
            {
                AddParam("icon_sniper");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.SNIPER_DAMAGE))
            {
                AddParam("icon_sniper_damage");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.FIRE_RANGE))
            {
                AddParam("icon_forced_shot");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort)SkillCategories.FIRE_RATE))
            {
                AddParam("icon_cooldown_shot");
            }
            if (data.skills != null && data.skills.ContainsKey((ushort) SkillCategories.ADD_HEALTH))
            {
                AddParam("icon_add_health");
            }
        }

        /// <summary>
        /// A key already present returns its existing row unchanged, so a later call cannot change
        /// that row's title. New rows get the Skills texture for the key and a title from localKey,
        /// or from ui.shop.skill.&lt;key&gt; when localKey is null or empty.
        /// </summary>
        ShopHudIconParam AddParam(string key, string localKey = null)
        {
            if (_map.ContainsKey(key))
            {
                return _map[key];
            }
            
            GameObject root = NGUITools.AddChild(grid.gameObject, template.gameObject);
            
            ShopHudIconParam param = root.GetComponent<ShopHudIconParam>();
            param.icon.mainTexture = _cacheHolder.GetTexture(key, "Skills", true);
            param.title.text = !string.IsNullOrEmpty(localKey) ? UtilsLocalization.Localize(localKey) : UtilsLocalization.Localize($"ui.shop.skill.{key}");

            root.SetActive(true);

            _map.Add(key, param);

            return param;
        }

        public void ClearParams()
        {
            foreach (Transform child in grid.transform)
            {
                Destroy(child.gameObject);
            }
            
            // Destroy acts at frame end, but clearing _map at once lets AddParam clone fresh rows
            // for the same keys straight away.
            _map.Clear();
        }
        
        IEnumerator GridReposition()
        {
            yield return null;
            yield return null;
            GridRepositionInstant();
        }
        
        void GridRepositionInstant()
        {
            grid.enabled = true;
        }
    }
}
