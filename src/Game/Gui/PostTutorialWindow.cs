/*
 * Window shown after the tutorial; its content is built each time it becomes visible and destroyed
 * when it is hidden. The ViewChanged handler instantiates the hierarchy under the UI root, wires
 * the start button to close the window and hands the hierarchy to SetContent. SetHint works on
 * that hierarchy, so the window has to be visible first. For LearnCraftHint2, SetHint points the
 * start button at the tutorial launch instead.
 */
using SolleTo;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using Game.GameStates;
using UnityEngine;

namespace Game.Gui
{
public class PostTutorialWindow : GameWindow
{
    #region Fields

    /// <summary>
    /// Fetched each time the window becomes visible; used by the tutorial start handler.
    /// </summary>
    private WindowsHolderIndiana windowsHolderIndiana_;

    private PostTutorialWindowHierarchy windowHierarchy_;

    #endregion Fields

    #region Constructors

    public PostTutorialWindow() : base(true, false, false)
    {
        ViewChanged += HandleViewChanged;
    }

    #endregion Constructors

    #region Methods

    public void SetHint(PostTutorialHintType hintType)
    {
        var hintText = string.Empty;

        switch (hintType)
        {
            case PostTutorialHintType.PostTutorialHint:
                break;

            case PostTutorialHintType.LearnCraftHint:
                break;

            case PostTutorialHintType.LearnCraftHint2:
                ButtonSet.Up(windowHierarchy_.startButton, OnStartButtonStartTutorial, ButtonSetGroup.InWindow, true, false);
                break;
        }
        windowHierarchy_.description.text = Localisations.Get(hintText);
    }

    private void HandleViewChanged(object sender, BoolEventArguments e)
    {
        if (Visible)
        {
            PrefabsManagerNGUI prefabsManagerNGUI;
            SingletonManager.Get(out prefabsManagerNGUI);
            SingletonManager.Get(out windowsHolderIndiana_);
            
            windowHierarchy_ = prefabsManagerNGUI.InstantiateNGUIIn<PostTutorialWindowHierarchy>("UIPostTutorialWindow", nguiManager.UiRoot.gameObject);
            windowHierarchy_.startButtonLabel.text = Localisations.Get("UI_Play");

            ButtonSet.Up(windowHierarchy_.startButton, OnStartButtonClick, ButtonSetGroup.InWindow, true, false);
                        
            SetContent(windowHierarchy_.transform, true, true, false, false, false);
        }
        else
        {
            // Hiding destroys the hierarchy, so the next show builds a fresh one and earlier
            // SetHint changes are gone.
            Object.Destroy(windowHierarchy_.gameObject);
        }
    }

    private void OnStartButtonStartTutorial()
    {
        // Switches the hint back to PostTutorialHint, then asks LevelsManager to late-initialise
        // the tutorial.
        windowsHolderIndiana_.TogglePostTutorialHint(PostTutorialHintType.PostTutorialHint);
        SingletonManager.Get(out LevelsManager levelsManager);
        levelsManager.LateInitTutorial();
    }

    private void OnStartButtonClick()
    {
        windowsManager.ToggleWindow(this,false);
    }

    #endregion Methods
}
}
