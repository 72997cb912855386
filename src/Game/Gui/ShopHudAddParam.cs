/*
 * Skill icon cell in the shop HUD: a click first runs onIconClick, then asks the shared
 * descriptions panel to show this icon's text, and shows the arrow only if Show returns true.
 */
using System;
using EvriNex.Content;
using UnityEngine;

namespace Game.Gui
{
    public class ShopHudAddParam : MonoBehaviour
    {
        public UITexture icon;
        public UISprite arrow;

        [HideInInspector]
        public string customLocalKey;
        [HideInInspector]
        public int index;
        [HideInInspector]
        public string iconName;
        [HideInInspector]
        public ShopHudDescriptions descriptions;

        public Action onIconClick = () => { };

        private void Awake()
        {
            // Arrows start hidden; only a successful click shows one.
            SetActiveArrow(false);
        }

        private void OnClick()
        {
            onIconClick.Invoke();
            if(descriptions.Show(iconName, customLocalKey, index))
                SetActiveArrow(true);
        }

        public void SetActiveArrow(bool isActive)
        {
            arrow.gameObject.SetActive(isActive);
        }
    }
}
