/*
 * Loads the Lobby scene additively and, once Unity reports it loaded, finds its LobbyHierarchy and
 * raises OnLobbySceneLoaded. It then shows the object group matching each HUD state change. HUD
 * changes before the scene loads are ignored because _root is still null. Loading does not apply
 * the current HUD state; visibility changes only on the next HUD switch.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using InputObserver = EvriNex.InputObserver;
using Object = UnityEngine.Object;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

public class LobbyController : Singleton {
    /// <summary>
    /// Starts with an empty handler, so it can be invoked without a null check.
    /// </summary>
    public event Action OnLobbySceneLoaded = () => {};
    
    public const string LobbySceneName = "Lobby";
    
    private HudStateSwitcher _hudStateSwitcher;
    private LobbyHierarchy _root;
    
    public override void Init() {
        SingletonManager.Get(out _hudStateSwitcher);
        _hudStateSwitcher.Changed += OnHudSwitched;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void LoadLobbyScene() {
        SceneManager.LoadScene(LobbySceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }
    
    private void OnHudSwitched() {
        
        if (_root == null) {
            return;
        }
        
        // Each matching state hides everything and then shows its group; if several are selected,
        // the later check wins, so gotcha beats inventory and inventory beats main menu.
        if (_hudStateSwitcher.SelectedType.Contains(HudState.MainMenu)) {
            SwitchGameObjects(_root.all, false);
            SwitchGameObjects(_root.lobby, true);
        }

        if (_hudStateSwitcher.SelectedType.Contains(HudState.Inventory)) {
            SwitchGameObjects(_root.all, false);
            SwitchGameObjects(_root.inventory, true);
        }

        if (_hudStateSwitcher.SelectedType.Contains(HudState.GotchaMode)) {
            SwitchGameObjects(_root.all, false);
            SwitchGameObjects(_root.gotcha, true);
        }
    }

    private void SwitchGameObjects(UnityEngine.GameObject[] objects, bool isActive) {
        foreach (var gObj in objects) {
            // Skips empty array slots and destroyed objects, which Unity compares equal to null.
            if (gObj != null) {
                gObj.SetActive(isActive);
            }
        }
    }
    
    private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode) {
        if (scene.name.Equals(LobbySceneName)) {
            _root = Object.FindObjectOfType<LobbyHierarchy>();
            OnLobbySceneLoaded();
        }
    }
    
    public override void Dispose() {
        if (_hudStateSwitcher != null) {
            _hudStateSwitcher.Changed -= OnHudSwitched;
        }
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}
