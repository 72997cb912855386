/*
 * Runs the settings panel: when it becomes visible it resolves its managers, instantiates the
 * prefab, loads each control from the persisted user settings and binds change handlers, and when
 * hidden it destroys the prefab. Every change handler writes the new value to the settings object,
 * saves it at once and pushes it to the live system if one is registered. The layout and the
 * availability of the nickname button depend on whether the current game state is the lobby. The
 * three graphics-quality buttons mark the current quality as active and re-mark after each change.
 */
using System;
using Extensions;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Content;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Player;
using EvriNex.Sounds;
using UnityEngine;
using SolleTo.GameStates;

namespace Game.Gui
{
    public class SettingsWindowProject : GameWindow
    {
        private UISettingsWindowProjectHierarchy _root;
        private PrefabsManagerNGUI _prefabsManager;
        private PersistanceUserSettings _userSettings;
        private PersistanceUserData _persistanceUserData;
        private InputManager _inputManager;
        private SoundManager _soundManager;
        private WindowsManager _windowsManager;
        private ScreenResolutionManager _screenResolutionManager;
        private GameState _gameState;

        /// <summary>
        /// Starts with an empty handler, so the event is never null even with no subscribers.
        /// </summary>
        public event Action ChangeNicknameRequested = () => { };

        /// <summary>
        /// False when no GameState has been resolved, so a missing state is treated as not in the
        /// lobby.
        /// </summary>
        private bool isGameStateInLobby { get { return _gameState != null && _gameState.type == GameStateType.Lobby; } }

        /// <summary>
        /// Slider range for touch sensitivity; with 0 and 1 the slider value and the stored
        /// sensitivity are equal.
        /// </summary>
        private const float _minSensitivity = 0.0f;
        private const float _maxSensitivity = 1f;
        /// <summary>
        /// Local positions for the sound container in lobby and non-lobby layouts, applied by
        /// UpdateContainer.
        /// </summary>
        private Vector3 _musicLobbyPos = new Vector3(-318 , -245 , 0);
        private Vector3 _musicBattlePos = new Vector3(318 , 245 , 0);

        /// <summary>
        /// Nickname container positions for the two layouts, applied after its linear layout is
        /// rebuilt.
        /// </summary>
        private Vector3 _nickLobbyPos = new Vector3(318 , 246 , 0);
        private Vector3 _nickBattlePos = new Vector3(318 , 80 , 0);

        public SettingsWindowProject()
            : base(false , false , false)
        {
            ViewChanged += OnViewChanged;
        }

		public void UpdateGameCenter(bool isAuthComplete){		
		}

        void InitSingletons()
        {
            PersistanceManager.Get(out _userSettings);
            PersistanceManager.Get(out _persistanceUserData);
            SingletonManager.Get(out _prefabsManager);
            SingletonManager.Get(out _inputManager);
            SingletonManager.Get(out _soundManager);
            SingletonManager.Get(out _windowsManager);
            SingletonManager.Get(out _screenResolutionManager);

            // Keeps _gameState current when the singleton manager reports that data has loaded.
            SingletonManager.PhaseCompleted += HandleSingletonPhaseCompleted;
        }

        void OnViewChanged(object sender , BoolEventArguments e)
        {
            // Order matters: singletons are needed to instantiate the root, the root is needed by
            // every element, and the game state must be read before UpdateElements decides the
            // lobby layout.
            if (Visible)
            {
                DontCloseOnBackPanelClick = false;

                InitSingletons();
                InitRoot();
                InitElements();

                _gameState = SingletonManager.Get<GameState>();

                UpdateElements();
            }
            else
            {
                // Destroying the prefab drops every control built in the visible branch; the next
                // show rebuilds all of them.
                Destroy(_root.gameObject);
                _root = null;
            }
        }

        void HandleSingletonPhaseCompleted(SingletonManagerCore.SingletonPhase phase)
        {
            switch (phase)
            {
                // Only the DataLoaded phase is handled; other phases leave _gameState unchanged.
                case SingletonManagerCore.SingletonPhase.DataLoaded:
                    _gameState = SingletonManager.Get<GameState>();
                    break;
            }
        }

        #region Init methods

        void InitRoot()
        {
            _root = _prefabsManager.InstantiateNGUIIn<UISettingsWindowProjectHierarchy>("UISettingsWindowProject" , nguiManager.UiRoot.gameObject);
            // Parents the instantiated prefab into this window's content area.
            SetContent(_root.transform , false , true , false , false , false);
        }

        void InitElements()
        {
            InitSensitivity();
            InitAutoFire();
            InitAutoAim();
            InitAutoChangeWeapon();
            InitMusic();
            InitSound();
            InitUserId();
            InitButtons();
            InitGraphics();
        }

        void UpdateElements()
        {
            InitUserId();
            UpdateContainer();
            UpdateButtons();
        }

        void InitSensitivity()
        {
            Log.Info("[SettingsProject::InitSensitivity] {0}" , _userSettings.touchSensitivity);

            // Maps the stored sensitivity onto the slider: with max 1, a stored 0.3 gives inverted
            // 0.7 and a slider value of 0.3.
            var inverted = (1f - _userSettings.touchSensitivity) / _maxSensitivity;
            _root.sensitivity.value = 1f - inverted;
            // On mobile builds the stored sensitivity is applied to touch input as soon as the
            // panel opens, not only when the slider moves.
            if (CompileConstants.MOBILE)
            {
                SingletonManager.Get(out _inputManager);
                _inputManager.MobileInput.touchSensitivity = _userSettings.touchSensitivity;
            }

            EventDelegate.Add(_root.sensitivity.onChange , HandleSensitivityChange);
        }
        void HandleSensitivityChange()
        {
            // Lerp from 0 to 1 returns the slider value unchanged, so 0.45 on the slider stores
            // 0.45.
            float sensitivity = Mathf.Lerp(_minSensitivity , _maxSensitivity , _root.sensitivity.value);
            _userSettings.touchSensitivity = sensitivity;
            SingletonManager.Get(out _inputManager);
            // The mobile input may be absent, so the live update is skipped and only the saved
            // value changes.
            if (_inputManager.MobileInput != null)
            {
                _inputManager.MobileInput.touchSensitivity = sensitivity;
            }
            PersistanceManager.Save(_userSettings);
            Log.Info("[SettingsProject::HandleSensitivityChange] {0}" , _userSettings.touchSensitivity);
        }

        void InitAutoFire()
        {
            Log.Info("[SettingsProject::InitAutoFire] {0}" , _userSettings.isUseAutoFire);
            _root.autoFire.value = _userSettings.isUseAutoFire;
            EventDelegate.Add(_root.autoFire.onChange , HandleAutoFireChange);
        }

        void HandleAutoFireChange()
        {
            _userSettings.isUseAutoFire = _root.autoFire.value;
            PersistanceManager.Save(_userSettings);
            CombatInteraction combatInteraction;
            // The setting is pushed to the live combat component only if one is registered;
            // otherwise only the saved value changes.
            if (SingletonManager.TryGet(out combatInteraction))
            {
                combatInteraction.useAutoFire = _userSettings.isUseAutoFire;
            }
            SingletonManager.Get<SoundManagerBridge>().SoundClick();
            Log.Info("[SettingsProject::HandleAutoFireChange] {0}" , _userSettings.isUseAutoFire);
        }

        void InitAutoAim()
        {
            Log.Info("[SettingsProject::InitAutoAim] {0}" , _userSettings.isUseAutoAim);
            _root.autoAim.value = _userSettings.isUseAutoAim;
            EventDelegate.Add(_root.autoAim.onChange , HandleAutoAimChange);
        }

        void HandleAutoAimChange()
        {
            _userSettings.isUseAutoAim = _root.autoAim.value;
            PersistanceManager.Save(_userSettings);
            AutoAimController autoAimController;
            // As with auto fire, the live auto-aim controller is updated only when it is
            // registered.
            if (SingletonManager.TryGet(out autoAimController))
            {
                autoAimController.useAutoAim = _userSettings.isUseAutoAim;
            }
            SingletonManager.Get<SoundManagerBridge>().SoundClick();
            Log.Info("[SettingsProject::HandleAutoAimChange] {0}" , _userSettings.isUseAutoAim);
        }

        void InitAutoChangeWeapon()
        {
            Log.Info("[SettingsProject::InitAutoChangeWeapon] {0}" , _userSettings.isUserAutoChangeWeapon);
            _root.autoChangeWeapon.value = _userSettings.isUserAutoChangeWeapon;
            EventDelegate.Add(_root.autoChangeWeapon.onChange , HandleAutoChangeWeaponChange);
        }

        void HandleAutoChangeWeaponChange()
        {
            // This setting is only saved; nothing live is updated here.
            _userSettings.isUserAutoChangeWeapon = _root.autoChangeWeapon.value;
            PersistanceManager.Save(_userSettings);
            SingletonManager.Get<SoundManagerBridge>().SoundClick();
            Log.Info("[SettingsProject::HandleAutoChangeWeaponChange] {0}" , _userSettings.isUserAutoChangeWeapon);
        }

        void InitMusic()
        {
            Log.Info("[SettingsProject::InitMusic] {0}" , _userSettings.musicOn);
            _root.music.value = _userSettings.musicOn;
            EventDelegate.Add(_root.music.onChange , HandleMusicChange);
        }

        void HandleMusicChange()
        {
            _userSettings.musicOn = _root.music.value;
            // The sound manager flag is set before UpdateVolume so the recalculated volume
            // reflects the new music state.
            _soundManager.musicOn = _userSettings.musicOn;
            PersistanceManager.Save(_userSettings);
            _soundManager.UpdateVolume();
            SingletonManager.Get<SoundManagerBridge>().SoundClick();
            Log.Info("[SettingsProject::HandleMusicChange] {0}" , _userSettings.musicOn);
        }

        void InitSound()
        {
            Log.Info("[SettingsProject::InitSound] {0}" , _userSettings.soundOn);
            _root.sound.value = _userSettings.soundOn;
            EventDelegate.Add(_root.sound.onChange , HandleSoundChange);
        }

        void HandleSoundChange()
        {
            _userSettings.soundOn = _root.sound.value;
            _soundManager.soundOn = _userSettings.soundOn;
            PersistanceManager.Save(_userSettings);
            SingletonManager.Get<SoundManagerBridge>().SoundClick();
            Log.Info("[SettingsProject::HandleSoundChange] {0}" , _userSettings.soundOn);
        }

        void InitUserId()
        {
            Log.Info("[SettingsProject::InitUserId] {0}" , _persistanceUserData.userId);
            // The localized template supplies the placeholder that receives the user id.
            _root.userID.text = string.Format(Localisations.Get("ui.settings.user.id") , _persistanceUserData.userId);
        }

        void InitButtons()
        {
            ButtonSet.Up(_root.close , HandleCloseButton);
            ButtonSet.Up(_root.changeNick , HandleChangeNickButton);
            ButtonSet.Up(_root.hideGUI , HandleHideGuiButton);

            // Each quality button passes its own fixed level to the shared handler.
            ButtonSet.Up(_root.low , () => HandleQualityGraphicsChoose(ScreenResolutionManager.Quality.Low));
            ButtonSet.Up(_root.middle , () => HandleQualityGraphicsChoose(ScreenResolutionManager.Quality.Middle));
            ButtonSet.Up(_root.high , () => HandleQualityGraphicsChoose(ScreenResolutionManager.Quality.High));
        }

        void HandleHideGuiButton()
        {
            NguiManager nguiManager;
            SingletonManager.Get(out nguiManager);
            if (nguiManager != null)
            {
                var panel = nguiManager.UiRoot.GetComponent<UIPanel>();
                if (panel != null)
                {
                    // Fades the whole UI root panel to an alpha of 0.00001 rather than exactly 0,
                    // then closes the settings window.
                    panel.alpha = 0.00001f;
                }
            }

            HandleCloseButton();
        }

        void HandleQualityGraphicsChoose(ScreenResolutionManager.Quality quality)
        {
            HandleChangeScreenResolution(quality);
            // The statistics event carries the enum name of the chosen quality.
            StatisticsManager.SendEvent("af_changing_graphics" , new object[] { quality.ToString() });
        }

        void UpdateButtons()
        {
            // The nickname-change controls appear only in the lobby; HandleChangeNickButton
            // repeats the check.
            _root.changeNickContainer.gameObject.SetActive(isGameStateInLobby);
        }

        void UpdateContainer()
        {           
            // In the lobby the social block is shown and content sits at the origin; elsewhere the
            // social block is hidden with zero height and content moves down 85 units to close the
            // gap.
            if (isGameStateInLobby)
            {
                _root.socialContainer.gameObject.SetActive(true);
                _root.soundsContainer.transform.localPosition = _musicLobbyPos;
                _root.content.transform.localPosition = new Vector3(0 , 0 , 0);
                // Positioning waits a frame and runs as the layout update's callback, so the
                // nickname container is placed after its linear layout has been rebuilt.
                UnityEvent.OnNextUpdate(() =>
                                        _root.nickContainer.GetComponent<UILinearLayout>().
                                            UpdateLayout(() =>
                                                         _root.nickContainer.transform.localPosition = _nickLobbyPos));
            }
            else
            {
                _root.socialContainer.height = 0;
                _root.socialContainer.gameObject.SetActive(false);
                _root.soundsContainer.transform.localPosition = _musicBattlePos;
                _root.content.transform.localPosition = new Vector3(0 , -85 , 0);              
                UnityEvent.OnNextUpdate(() =>  
                                        _root.nickContainer.GetComponent<UILinearLayout>().
                                            UpdateLayout(() =>
                                                         _root.nickContainer.transform.localPosition = _nickBattlePos));
                                                          
            }
        }

        #endregion

        #region Handlers

        private void HandleCloseButton()
        {
            _windowsManager.ToggleWindow(this);
        }

        void HandleChangeNickButton()
        {
            // Outside the lobby the button does nothing, even if its container is somehow visible.
            if (!isGameStateInLobby) return;
            _windowsManager.ToggleWindow(this, true);
            // Subscribers receive the request after the settings window has been toggled.
            ChangeNicknameRequested.SafeInvoke();
        }           

        #endregion

        #region Graphics

        private void InitGraphics()
        {
            // The button for the current quality is disabled and gets the active border and
            // highlight gradient; the other two are enabled with the default look. An unlisted
            // quality value leaves all three unchanged.
            switch (_screenResolutionManager.GetQuality())
            {
                case ScreenResolutionManager.Quality.Low:
                    _root.low.isEnabled = false;
                    _root.lowBorder.spriteName = "border4_sliced_active";
                    _root.lowLabel.gradientTop = ColorUtils.HexToColor("FFE96DFF");
                    _root.lowLabel.gradientBottom = ColorUtils.HexToColor("FFD800FF");

                    _root.middle.isEnabled = true;
                    _root.middleBorder.spriteName = "border6_sliced";
                    _root.middleLabel.gradientTop = ColorUtils.HexToColor("CADBC5FF");
                    _root.middleLabel.gradientBottom = ColorUtils.HexToColor("B0D0A7FF");

                    _root.high.isEnabled = true;
                    _root.highBorder.spriteName = "border6_sliced";
                    _root.highLabel.gradientTop = ColorUtils.HexToColor("CADBC5FF");
                    _root.highLabel.gradientBottom= ColorUtils.HexToColor("B0D0A7FF");
                    break;

                case ScreenResolutionManager.Quality.Middle:
                    _root.low.isEnabled = true;
                    _root.lowBorder.spriteName = "border6_sliced";
                    _root.lowLabel.gradientTop = ColorUtils.HexToColor("CADBC5FF");
                    _root.lowLabel.gradientBottom = ColorUtils.HexToColor("B0D0A7FF");

                    _root.middle.isEnabled = false;
                    _root.middleBorder.spriteName = "border4_sliced_active";
                    _root.middleLabel.gradientTop = ColorUtils.HexToColor("FFE96DFF");
                    _root.middleLabel.gradientBottom = ColorUtils.HexToColor("FFD800FF");

                    _root.high.isEnabled = true;
                    _root.highBorder.spriteName = "border6_sliced";
                    _root.highLabel.gradientTop = ColorUtils.HexToColor("CADBC5FF");
                    _root.highLabel.gradientBottom= ColorUtils.HexToColor("B0D0A7FF");
                    break;

                case ScreenResolutionManager.Quality.High:
                    _root.low.isEnabled = true;
                    _root.lowBorder.spriteName = "border6_sliced";
                    _root.lowLabel.gradientTop = ColorUtils.HexToColor("CADBC5FF");
                    _root.lowLabel.gradientBottom = ColorUtils.HexToColor("B0D0A7FF");

                    _root.middle.isEnabled = true;
                    _root.middleBorder.spriteName = "border6_sliced";
                    _root.middleLabel.gradientTop = ColorUtils.HexToColor("CADBC5FF");
                    _root.middleLabel.gradientBottom = ColorUtils.HexToColor("B0D0A7FF");

                    _root.high.isEnabled = false;
                    _root.highBorder.spriteName = "border4_sliced_active";
                    _root.highLabel.gradientTop = ColorUtils.HexToColor("FFE96DFF");
                    _root.highLabel.gradientBottom= ColorUtils.HexToColor("FFD800FF");
                    break;
            }
        }

        private void HandleChangeScreenResolution(ScreenResolutionManager.Quality quality)
        {            
            // The lobby flag is passed negated, so the call differs between lobby and non-lobby
            // states.
            _screenResolutionManager.SetGraphicsQuality(quality, !isGameStateInLobby, true);
            // Re-marks the buttons so the newly chosen quality shows as active.
            InitGraphics();
        }

        #endregion
    }
}
