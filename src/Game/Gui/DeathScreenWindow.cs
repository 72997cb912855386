/*
 * Builds a death screen each time the window is shown and tears it down when it is hidden. On show
 * it fetches the prefab and level managers, instantiates the screen under the UI root, and
 * localises the labels and description. It also wires the restart and quit buttons, each of which
 * toggles the window before calling the level manager. On hide it destroys the instantiated
 * screen. diedByTime chooses the description text and must be set before showing.
 */
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Infrastructure;
using EvriNex.Windows;
using UnityEngine;

namespace Game.Gui
{
  public class DeathScreenWindow : GameWindow
  {
    private PrefabsManagerNGUI prefabsManager_;
    private LevelsManager levelsManager_;

    public bool diedByTime = false;

    DeathScreenHierarchy windowHierarchy_;

    /// <summary>
    /// Subscribing in the constructor means even the first show goes through OnViewChanged to build
    /// the hierarchy.
    /// </summary>
    public DeathScreenWindow() : base(false, false, false)
    {
      ViewChanged += OnViewChanged;
    }

    private void OnViewChanged(object sender, BoolEventArguments e)
    {
      if (Visible == true)
      {
        SingletonManager.Get(out prefabsManager_);
        SingletonManager.Get(out levelsManager_);

        windowHierarchy_ = prefabsManager_.InstantiateNGUIIn<DeathScreenHierarchy>("UILevelDeathScreen", nguiManager.UiRoot.gameObject);
        // Anchoring every side with zero offsets stretches the widget to the UI root's edges.
        windowHierarchy_.widget.SetAnchor(nguiManager.UiRoot.gameObject, 0, 0, 0, 0);
		
		windowHierarchy_.respawnLabel.text = Localisations.Get("UI_RestartLevel");
		windowHierarchy_.quitLabel.text = Localisations.Get("UI_QuitLevel");

		SetDeathDescription();

		// The screen closes before the level's next state loads.
		ButtonSet.Up(windowHierarchy_.respawnButton, () => { ToggleWindow(); levelsManager_.RestartLevelIncomplete(); }, ButtonSetGroup.InWindow);
		ButtonSet.Up(windowHierarchy_.quitButton, () => { ToggleWindow(); levelsManager_.QuitLevelIncomplete(); }, ButtonSetGroup.InWindow);

        SetContent(windowHierarchy_.transform);

        SetDeathDescription();
      }
      else
      {
        // Relies on an earlier show having created the hierarchy; the next show builds a fresh
        // one.
        Object.Destroy(windowHierarchy_.gameObject);
      }
    }
    
    private void SetDeathDescription()
    {
      windowHierarchy_.description.text = diedByTime ? Localisations.Get("UI_TimesUp") : Localisations.Get("UI_YouDied");
    }

    public override void Clear()
    {

    }
  }
}
