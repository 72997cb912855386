/*
 * Registers the game's HUDs and windows with the GUI module holder once data is loaded, unless
 * loading is marked manual-only. It then wires the level manager, the settings window and the
 * in-game menu to the windows manager. It also forwards kill events from online combat into a kill
 * message controller. OnDataLoaded must fetch the windows manager before LoadAllHudsAndWindows
 * runs, because the wiring and the lambdas use it. Dispose undoes the menu hook and clears kill
 * messages.
 */
using System;
using Extensions;
using EvriNex;
using EvriNex.Gui;
using CraftyNetworkEngine.Combat;

namespace Game.Gui
{
    public class WindowsHolderIndiana : PermanentSingleton
    {
        public event Action ChangeNicknameRequested;

        private SettingsWindowProject _settingsWindow;
        private KillMessageController killMessageController_;
        private bool loaded_ = false;

        private PostTutorialWindow postTutorialWindow_;

        private WindowsManager windowsManager_;

        public override bool AllowReinitialization
        {
            get { return true; }
        }

        public override void Dispose()
        {
            base.Dispose();
            // Unhooks the menu toggle so the manager no longer calls into a disposed holder.
            if (windowsManager_ != null)
                windowsManager_.ToggleInGameMenu = null;
            if (killMessageController_ != null)
            {
                killMessageController_.Clear();
            }
        }

        public void LoadAllHudsAndWindows()
        {
            // The settings window is only set here, so a second call returns without registering
            // anything twice.
            if (_settingsWindow != null)
            {
                return;
            }

            GuiModuleHolder.Add<NicknameWindowProject>();
            GuiModuleHolder.Add<LevelTimer2HUD>();
            GuiModuleHolder.Add<ScoreCounterHud>();
            _settingsWindow = GuiModuleHolder.Add<SettingsWindowProject>();
            GuiModuleHolder.Add<SettingsBattleWindowProject>();
            GuiModuleHolder.Add<ExitPvpWindow>();
            GuiModuleHolder.Add<WatchAdsWindow>();
            GuiModuleHolder.Add<LeagueWindow>();
            GuiModuleHolder.Add<LevelUpWindow>();
            GuiModuleHolder.Add<DeathScreenWindow>();
            postTutorialWindow_ = GuiModuleHolder.Add<PostTutorialWindow>();
            GuiModuleHolder.Add<SweetHomeWindow>();
            GuiModuleHolder.Add<TutorialRewardWindow>();
            GuiModuleHolder.Add<ClanWindow>();
            GuiModuleHolder.Add<MatchmakingWindow>();

            // The island's trophies open a level's window; a start without energy, the energy purchase.
            var levelWindow = GuiModuleHolder.Add<LevelWindow>();
#pragma warning disable 612
            // Warning 612 flags use of an obsolete member, and it is suppressed for this one
            // registration.
            var buyLifeWindow = GuiModuleHolder.Add<BuyLifeWindow>();
#pragma warning restore 612
            var levelsManager = SingletonManager.Get<LevelsManager>();
            // These lambdas read windowsManager_ when they run, not when they are added.
            levelsManager.OpenLevelWindow += () => windowsManager_.ToggleWindow(levelWindow);
            levelsManager.OpenBuyHealthWindow += () => windowsManager_.ToggleWindow(buyLifeWindow);

            windowsManager_.ToggleInGameMenu = ToggleInGameMenu;
            _settingsWindow.ChangeNicknameRequested += () => ChangeNicknameRequested.SafeInvoke();

            killMessageController_ = new KillMessageController();
        }

        public override void OnDataLoaded()
        {
            CombatInteractionOnline combatOnline;
            // The combat handler is optional: without it, no kill messages arrive.
            if (SingletonManager.TryGet(out combatOnline))
            {
                combatOnline.KillSucceseded += HandleKillSucceseded;
            }

            if (!loaded_)
            {
                SingletonManager.Get(out windowsManager_);

                // With manual-only loading, the windows wait for an explicit LoadAllHudsAndWindows
                // call. Even so, loaded_ is set and the windows manager is fetched for that call.
                if (!DataStorage.manualLoadOnly)
                {
                    LoadAllHudsAndWindows();
                }

                loaded_ = true;
            }
        }

        public void SetKillMessage(string text, KillMessageType type)
        {
            // Before the windows load, messages are dropped.
            if (killMessageController_ != null)
            {
                killMessageController_.SetKillMessage(text, type);
            }
        }

        public void TogglePostTutorialHint(PostTutorialHintType hintType)
        {
            // The hint is set after the toggle: the window's view, which shows it, is made as it opens.
            windowsManager_.ToggleWindow(postTutorialWindow_);
            postTutorialWindow_.SetHint(hintType);
        }

        private void HandleKillSucceseded(string text, KillMessageType type)
        {
            SetKillMessage(text, type);
        }

        private void ToggleInGameMenu()
        {
            windowsManager_.ToggleWindow(_settingsWindow);
        }
    }
}
