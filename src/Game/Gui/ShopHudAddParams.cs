/*
 * Fills a grid with one skill icon for each recognised skill id on an item, cloning a hidden
 * template for each icon. Setup clears the grid, then AddParam creates each icon, loads its
 * texture from the cache holder found in Awake, numbers it in creation order and wires its click
 * to OnIconClick. Each icon calls onIconClick before showing its own arrow, so a click hides every
 * arrow in _map and then marks only the clicked icon. The separator line and the whole widget are
 * shown only while at least one icon exists.
 */
using System.Collections.Generic;
using EvriNex.Content;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudAddParams : MonoBehaviour
    {
        public UIGrid grid;
        public ShopHudAddParam template;
        public UISprite line;

        /// <summary>
        /// Icons keyed by icon name; the key check in AddParam keeps one icon per name.
        /// </summary>
        private Dictionary<string, ShopHudAddParam> _map = new Dictionary<string,ShopHudAddParam>();
        private UIWidget _widget;
        private ShopHudDescriptions _descriptions;
        /// <summary>
        /// Next index handed to a new icon; ClearParams resets it to 0, so indices run 0, 1, 2 in
        /// the order Setup adds icons.
        /// </summary>
        private int _count;

        private TextureCacheHolder _cacheHolder;

        private void Awake()
        {
            _widget = GetComponent<UIWidget>();
            // The template only serves as the clone source and stays hidden; AddParam activates
            // each clone separately.
            template.gameObject.SetActive(false);
            SingletonManager.TryGet(out _cacheHolder);
        }

        public void Setup(ArtikulsEntries artikulData, ShopHudDescriptions descriptions)
        {
            ClearParams();
            grid.enabled = true;
            _descriptions = descriptions;
            // Ids are checked in a fixed order that sets the icon indices, e.g. skills 503 and 510
            // give icon_headshot index 0 and icon_sniper index 1. Ids 502, 523 and any other id
            // add nothing, and a null skills table adds nothing and hides the widget.
            if (artikulData.skills != null && artikulData.skills.ContainsKey(500))
                AddParam("icon_critical");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(501))
                AddParam("icon_distance_damage");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(503))
                AddParam("icon_headshot");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(504))
				AddParam("icon_headshot_power");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(505))
				AddParam("icon_zoom");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(506))
                AddParam("icon_zoom_collimator");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(507))
				AddParam("icon_armor_run");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(508))
                AddParam("icon_berserk");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(509))
                AddParam("icon_forced_shot");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(510))
                AddParam("icon_sniper");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(511))
                AddParam("icon_aoe");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(512))
                AddParam("icon_bomb");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(513))
                AddParam("icon_sniper_auto");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(514))
                AddParam("icon_add_health");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(515))
                AddParam("icon_vampire");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(516))
                AddParam("icon_cruel");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(517))
                AddParam("icon_armor_1");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(518))
                AddParam("icon_armor_bullet");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(519))
                AddParam("icon_armor_aoe");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(520))
                AddParam("icon_sniper_damage");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(521))
                AddParam("icon_cooldown_shot");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(522))
                AddParam("icon_melee_damage");
            if (artikulData.skills != null && artikulData.skills.ContainsKey(524))
                AddParam("icon_dot_damage");
            
            
            // An empty result hides both the separator and the widget's own object.
            line.gameObject.SetActive(_map.Count > 0);
            _widget.gameObject.SetActive(_map.Count > 0);
        }

        private ShopHudAddParam AddParam(string key, string customLocalKey = "")
        {
            // A repeated key returns the existing icon without creating or renumbering anything.
            if (_map.ContainsKey(key))
                return _map[key];
            var go = NGUITools.AddChild(grid.gameObject, template.gameObject);
            var component = go.GetComponent<ShopHudAddParam>();
            component.icon.mainTexture = _cacheHolder.GetTexture(key, "Skills", true);
            component.iconName = key;
            component.descriptions = _descriptions;
            component.customLocalKey = customLocalKey;
            // Assigned, not added, so the icon's handler is this container's OnIconClick alone.
            component.onIconClick = OnIconClick;
            component.index = _count++;
            go.SetActive(true);
            _map.Add(key, component);
            return component;
        }

        public void ClearParams()
        {
            // Destroys every child of the grid, not only the icons tracked in _map; Unity removes
            // them after the current Update loop, while _map and the counter are reset at once.
            foreach (Transform transform1 in grid.transform)
                Destroy(transform1.gameObject);
            _map.Clear();
            _count = 0;
        }

        private void OnIconClick()
        {
            // Hides every arrow; ShopHudAddParam.OnClick then shows the clicked icon's arrow if
            // its description opens.
            foreach (var param in _map)
            {
                param.Value.SetActiveArrow(false);
            }
        }
    }
}
