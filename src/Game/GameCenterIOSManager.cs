/*
 * Links the game account to Game Center on iOS. Once data has loaded, it waits for the game login,
 * which needs a saved login, a saved password and a player persId. It then waits for Game Center
 * sign-in. When both are present, it asks the server to rebind the account, using a password
 * derived from the Game Center id. The server's reply overwrites the stored credentials and, if
 * the login changed, sends the client back to the Enter game state. Each step starts the next
 * through callbacks, and _isRebindProcessAlready keeps a second rebind request from starting while
 * one is pending.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Player;
using CraftyNetworkEngine;
using Game.GameStates;
using Game.Gui;
using UnityEngine;

namespace Game
{
    public sealed class GameCenterIOSManager : PermanentSingleton
    {
        #region Members
        /// <summary>
        /// Set only in OnDataLoaded on iOS, and the whole callback chain is started from there, so
        /// later steps never run with these fields unset.
        /// </summary>
        private IAuthOnline _auth;
        private EvriNex.Player.MyPlayerManager _myPlayerManager;
        /// <summary>
        /// Set when a rebind request starts and cleared only in OnRebindAccount, so a further Game
        /// Center success while a request is pending is skipped.
        /// </summary>
        private bool _isRebindProcessAlready;
        #endregion Members

        #region Constructor
        public GameCenterIOSManager()
        {
        }
        #endregion Constructor

        #region GameCenter - Properties - public
        public bool IsGameCenterAuth
        {
            get
            {
                // An empty id or an id of "0" counts as not signed in, even when authenticated
                // reports true.
                return Social.localUser.authenticated && !string.IsNullOrEmpty(Social.localUser.id) && Social.localUser.id != "0";
            }
        }
        #endregion GameCenter - Properties - public

        #region GameCenter - Properties - private
        /// <summary>
        /// True only when the saved login, the saved password and the current player's persId are
        /// all non-empty. It reads _myPlayerManager, so it needs OnDataLoaded to have run.
        /// </summary>
        private bool IsGameAuth
        {
            get
            {
                PersistanceUserData saveData = PersistanceManager.Get<PersistanceUserData>();

                return
                    !string.IsNullOrEmpty(saveData.login) &&
                    !string.IsNullOrEmpty(saveData.password) &&
                    !string.IsNullOrEmpty(_myPlayerManager.model.persId);
            }
        }

        private bool isAllAuth
        {
            get
            {
                return IsGameAuth && IsGameCenterAuth;
            }
        }
        #endregion GameCenter - Properties - private

        #region Game Center - Methods - Unity function
        public override void OnDataLoaded()
        {
            if (CompileConstants.IOS == false)
                return;

            _auth = SingletonManager.Get<IAuthOnline>();
            _myPlayerManager = SingletonManager.Get<MyPlayerManager>();

            /*
             1. ждем логического входа,
             2. если GC уже активен то пропускаем последующие шаги
             */

            Log.Info("[GameCenterIOSManager::InitGameCenter] Start. Wait game autho...");
            // If the game login has already happened, PersEnter will not fire for it, so the chain
            // is started on the next update instead of waiting for the event.
            if (IsGameAuth)
            {
                UnityEvent.OnNextUpdate(OnGameAuthComplete);
            }
            else
            {
                _auth.PersEnter += OnGameAuthComplete;
            }
        }

        private void OnGameAuthComplete()
        {
            Log.Info("[GameCenterIOSManager::OnGameAuthComplete] Game auth exist...");
            // Unsubscribes so a later PersEnter does not restart the chain. Removing a handler
            // that was never added does nothing, which covers the next-update path.
            _auth.PersEnter -= OnGameAuthComplete;
            ProcessGameCenter(); //ждем авторизации на gameCenter
        }

        private void ProcessGameCenter()
        {
            if (IsGameCenterAuth)
            {
                Log.Info("[GameCenterIOSManager::ProcessGameCenter] Game center auth already exist, skip...");
                // Reuses the completion handler so both paths end the same way. Success here also
                // requires the game login, not only Game Center.
                OnGameCenterAuthComplete(isAllAuth); //получаем результат всей авторизации
                return;
            }

            Log.Info("[GameCenterIOSManager::ProcessGameCenter] Start auth game center...");
            Social.localUser.Authenticate(OnGameCenterAuthComplete);
        }

        private void OnGameCenterAuthComplete(bool sucess)
        {
            if (sucess)
            {
                Log.Info("GameCenterIntegration::OnAuthFinished > Success [Id:{0}, Name: {1}",
                    Social.localUser.id, Social.localUser.userName);

                ProcessRestoreUserProfile();
            }
            else
            {
                Log.Error("[GameCenterIOSManager::OnAuthFinished] > Failed");
            }

            /*
             обновляем графику в окне настроек
             */
            SettingsWindowProject projectSettingsWindow;
            // The settings window is refreshed after both success and failure, but only if it
            // exists and is showing.
            if (GuiModuleHolder.TryGet(out projectSettingsWindow) && projectSettingsWindow.Visible)
            {
                projectSettingsWindow.UpdateGameCenter(sucess);
            }
        }
        #endregion Game Center - Methods - Unity function

        #region Game Center - Methods - Request
        private void ProcessRestoreUserProfile()
        {
            /*
             1. проверить существует ли процесс восстановления аккаунта
            */
            if (_isRebindProcessAlready)
            {
                Log.Error("[GameCenterIOSManager::ProcessRestoreUserProfile] Restore profile process already running, skip");
                return;
            }
            _isRebindProcessAlready = true;

            /*
             1. восстанавливаем профиль юзера в игре
             */
            PersistanceUserData saveData = PersistanceManager.Get<PersistanceUserData>();
            if (isAllAuth == false)
            {
                Log.Error("[GameCenterIOSManager::ProcessRestoreUserProfile] Restore profile error! login:{0}, gcId:{1}",
                    saveData.login, Social.localUser.id);
                return;
            }

            // The new password is the value Hashing.CreateMD5 produces from the Game Center id. If
            // the saved password already equals it, the account is taken as bound and no request
            // is sent.
            string newPassword = Hashing.CreateMD5(Social.localUser.id);
            if (newPassword == saveData.password)
            {
                return;
            }

            Log.Info("[GameCenterIOSManager::ProcessRestoreUserProfile] Send rebind account request: login:{0}",
                saveData.login);

            // Subscribes before sending so the reply is not missed; OnRebindAccount removes the
            // handler again.
            _auth.OnRebindAccount += OnRebindAccount;
            _auth.SendRebindAccount(Social.localUser.id, newPassword);
        }

        private void OnRebindAccount(string login, string password)
        {
            _auth.OnRebindAccount -= OnRebindAccount;
            _isRebindProcessAlready = false;

            Log.Info("[GameCenterIOSManager::OnRebindAccount] Respoce rebind account: login:{0}", login);

            PersistanceUserData saveData = PersistanceManager.Get<PersistanceUserData>();
            // The login is compared before the save below overwrites it. When the server returns a
            // different login, the client reloads the Enter game state after storing the new
            // credentials.
            bool needRebootClient = saveData.login.Equals(login) == false; //если не одинаковый

            saveData.login = login;
            saveData.password = password;
            PersistanceManager.Save(saveData);

            if (needRebootClient)
            {
                GameStatesManager.LoadGameStateAsync(GameStateType.Enter);
            }
        }
        #endregion Game Center - Methods - Request
    }
}
