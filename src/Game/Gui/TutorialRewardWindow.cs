/*
 * Shows the first-registration reward in a window built fresh from its prefab on each show and
 * destroyed on hide. Either the frame's close button or the hierarchy's close trigger toggles the
 * window shut and then raises Closed with this window. Building happens only in the view-change
 * handler, so the rewards are filled each time it opens.
 */
using static Content.ContentMap;
using SolleTo.Infrastructure;
using SolleTo.Sounds;
using EvriNex;
using EvriNex.Infrastructure;
using Game.Prompts;
using System;
using UnityEngine;

namespace Game.Gui
{
    public class TutorialRewardWindow : GameWindow
    {
        /// <summary>
        /// Starting with an empty handler lets Closed be raised without a null check.
        /// </summary>
        public event Action<TutorialRewardWindow> Closed = (TutorialRewardWindow window) => { };

        private TutorialRewardWindowHierarchy windowHierarchy_;

        public TutorialRewardWindow() : base(false)
        {
            ViewChanged += OnViewChanged;
            // The frame's close button is the window's only close; it closes as the hierarchy's trigger does.
            ButtonSet.Up(Hierarchy.closeButton, OnCloseTrigger, ButtonSetGroup.InWindow);
        }

        private void OnViewChanged(object sender, BoolEventArguments boolEventArguments)
        {
            if (Visible)
            {
                PrefabsManagerNGUI prefabsManager;
                SingletonManager.Get(out prefabsManager);
                
                windowHierarchy_ = prefabsManager.InstantiateNGUIIn<TutorialRewardWindowHierarchy>("UITutorRewardWindow",
                    nguiManager.UiRoot.gameObject);
                // Each show makes a new hierarchy and hooks this handler to it. The old hierarchy
                // has already been destroyed on the previous hide.
                windowHierarchy_.OnCloseTrigger += OnCloseTrigger;

                FillBonusResult();

                SetContent(windowHierarchy_.gameObject.transform, true, true, false, false, false);
            }
            else
            {
                UnityEngine.Object.Destroy(windowHierarchy_.gameObject);
            }
        }

        private void FillBonusResult()
        {
            var bonus = GameConstants.FIRST_REG_BONUS;
            windowHierarchy_.RewardsContainer.AddBonus(bonus);

            windowHierarchy_.RewardsContainer.Unpack();
        }

        private void OnCloseTrigger()
        {
            // The window is toggled shut before Closed fires, so listeners see it already hidden.
            ToggleWindow();

            Closed(this);
        }

        public void ToggleWindow()
        {
            windowsManager.ToggleWindow(this);
        }
    }
}
