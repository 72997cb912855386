/*
 * Builds an in-game menu as a vertical NGUI list of title labels, buttons and sliders, with their
 * actions left to listeners. Buttons are stored by integer code: a click on a Toggle or Action
 * button raises ExecuteCode and then re-labels every button. RefreshTitle lets listeners update a
 * button's title or value before its label is rebuilt. Sliders start from the stored user setting
 * matching their code and report changes through ChangeSlider.
 */
using System;
using System.Collections.Generic;
using EvriNex;
using EvriNex.Infrastructure;
using UnityEngine;

namespace Game.Gui
{
    public class MenuWindowProject : GameWindow
    {
        public MenuWindowProject()
            : base(true, true, false)
        {
            // Reset must run first, because the list is instantiated through prefabsManager_,
            // which it fetches.
            Reset();

            list_ = prefabsManager_.InstantiateNGUIIn<UIWindowWithListHierarchy>("UIWindowWithList", nguiManager.UiRoot.gameObject);
            list_.grid.cellHeight = 90;
            list_.grid.cellWidth = 440;

            items_ = new Dictionary<int, InGameMenuItemProject>();
        }

        public event Action<InGameMenuItemProject> ExecuteCode;

        /// <summary>
        /// Re-fetches the prefab manager and the persisted user settings, which SetSliderValue
        /// reads.
        /// </summary>
        internal void Reset()
        {
            SingletonManager.Get(out prefabsManager_);
            PersistanceManager.Get(out userSettings_);
        }

        public event Action<InGameSliderItemProject> ChangeSlider;

        public event Action<InGameMenuItemProject> RefreshTitle;

        /// <summary>
        /// Destroys the button object and forgets the code; an unknown code does nothing.
        /// </summary>
        internal void RemoveButton(int code)
        {
            InGameMenuItemProject item;
            if (items_.TryGetValue(code, out item))
            {
                UnityEngine.Object.Destroy(item.button.gameObject);
                items_.Remove(code);
            }
        }

        public void SetContentWithBackground()
        {
            SetContent(list_.transform, true, true, false, true, true);
        }

        /// <summary>
        /// A Toggle shows "title: value", for example "Sound: On", and other types show just the
        /// title. Listeners run first, so a changed titleValue appears in the same pass. Only
        /// buttons in items_ are touched; sliders and titles are not.
        /// </summary>
        public void RefreshTitles()
        {
            foreach (var item in items_.Values)
            {
                if (RefreshTitle != null)
                {
                    RefreshTitle(item);
                }

                switch (item.type)
                {
                    case InGameMenuItemTypeProject.Toggle:
                        item.Text.text = String.Format("{0}: {1}", item.title, item.titleValue);
                        break;
                    default:
                        item.Text.text = item.title;
                        break;
                }
            }
            list_.grid.enabled = true;
        }

        /// <summary>
        /// The title is localized before use. The width is applied before the first value is set,
        /// and the change handler is attached after that.
        /// </summary>
        public InGameSliderItemProject AddSlider(string title, int code, float minVal, float maxVal, bool usePercentValue = false, bool reversed = false, int width = 200)
        {
            var localizedTitle = Localisations.Get(title);
            var sliderItem = new InGameSliderItemProject(
                localizedTitle, 
                prefabsManager_.InstantiateNGUIIn<UISliderHierarchy>("UIBaseSlider", list_.grid.gameObject), 
                code, 
                minVal, 
                maxVal,
                ButtonSetGroup.InWindow,
                usePercentValue,
                reversed);
            sliderItem.sliderHierarchy.SetWidth(width);
            SetSliderValue(sliderItem);
            EventDelegate.Add(sliderItem.sliderHierarchy.slider.onChange, () => HandleSliderChange(sliderItem));
            return sliderItem;
        }

        private void HandleSliderChange(InGameSliderItemProject sliderItem)
        {
            if (ChangeSlider == null)
            {
                Log.Error("No listener for ChangeSlider!");
                return;
            }
            ChangeSlider(sliderItem);
        }

        /// <summary>
        /// Codes other than the five listed leave the slider's value untouched.
        /// </summary>
        private void SetSliderValue(InGameSliderItemProject sliderItem)
        {
            switch (sliderItem.code)
            {
                case 116:
                    sliderItem.CurrentSliderValue = userSettings_.touchSensitivity;
                    break;
                case 123:
                    sliderItem.CurrentSliderValue = userSettings_.touchAcceleration;
                    break;
                case 112:
                    sliderItem.CurrentSliderValue = userSettings_.fieldOfView;
                    break;
                case 118:
                    sliderItem.CurrentSliderValue = userSettings_.soundVolume;
                    break;
                case 119:
                    sliderItem.CurrentSliderValue = userSettings_.musicVolume;
                    break;
            }
        }

        public void AddTitle(string title)
        {
            var titleLabel = prefabsManager_.InstantiateNGUIIn<UILabel>("UIMenuTitle", list_.grid.gameObject);
            titleLabel.text = Localisations.Get(title);
        }

        /// <summary>
        /// items_.Add throws on a duplicate code, so each code may be used only once while its
        /// button exists. The label is drawn one depth above the button so it stays on top.
        /// </summary>
        public InGameMenuItemProject AddButton(string title, InGameMenuItemTypeProject type, int code, int width = 362)
        {
            var item = new InGameMenuItemProject(title, type, code);
            items_.Add(code, item);
            item.button = prefabsManager_.InstantiateNGUIIn<UIButton>("UIWideButtonGreen", list_.grid.gameObject);
            EventDelegate.Add(item.button.onClick, () => HandleMenuButtonClick(item));
            item.Text = item.button.GetComponentInChildren<UILabel>();
            item.button.gameObject.GetComponent<UIWidget>().width = width;
            item.button.GetComponent<UIWidget>().depth = 5;
            item.Text.GetComponent<UIWidget>().depth = 6;
            return item;
        }

        /// <summary>
        /// With no listener, the click is logged and ignored. Item types other than Toggle and
        /// Action do nothing when clicked.
        /// </summary>
        private void HandleMenuButtonClick(InGameMenuItemProject item)
        {
            if (ExecuteCode == null)
            {
                Log.Warning("No listener for ExecuteCode!");
                return;
            }
            switch (item.type)
            {
                case InGameMenuItemTypeProject.Toggle:
                case InGameMenuItemTypeProject.Action:
                    ExecuteCode(item);
                    RefreshTitles();
                    break;
            }
        }

        protected PrefabsManagerNGUI prefabsManager_;
        protected PersistanceUserSettings userSettings_;
        protected Dictionary<int, InGameMenuItemProject> items_;
        protected UIWindowWithListHierarchy list_;
    }
}
