/*
 * Builds and drives the end-of-battle screen for team matches, in two stages. Update picks my team
 * and the enemy team, sets the background, result text and fight outcome, and fills the stats tab
 * with both team tables. Pressing the next-tab button swaps to the place and reward view, fills
 * medal, rewards and money, and starts their animations. InitButtons runs once those animations
 * end, and shows either the navigation buttons or, after a level-up, only the reward button. The
 * reward button then waits for the league window to close before it calls InitButtons again to
 * bring back navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Models;
using EvriNex.Player;
using EvriNex.Splashes;
using CraftyMultiplayerEngine;
using Game.Utils;
using Extensions;
using UnityEngine;

namespace Game.Gui
{
    public sealed partial class UIFinalBattleWindow : GameWindow
    {
        #region Field  --------------------
        public event Action OnHomeButtonClickHandler;

        public event Action OnGetRewardButtonClickHandler;

        public event Action OnNextBattleButtonClickHandler;

        public event Action OnContinueBattleButtonClickHandler;

        /// <summary>
        /// Identifies the buttons whose ad rule is checked in IsNeedToShowAd; any other value falls
        /// to that method's default branch and gets no ad.
        /// </summary>
        enum ButtonId
        {
            home_button,
            next_button,
            continue_button,

        }

        /// <summary>
        /// Outcome of the match, set only by UpdateResultMessage and read later for crowns, frames
        /// and the victory crown icon.
        /// </summary>
        enum FightResult
        {
            draw,  
            victory,
            defeat 
        }

        /// <summary>
        /// Indices 0 to 2 hold the sprites for places 1 to 3, and index 3 is shared by every lower
        /// place; SetMedalState and UpdateTable both index into it this way.
        /// </summary>
        private readonly string[] _medalPlaceSpriteNames = { "medal_gold", "medal_silver", "medal_bronze", "circle_player_place" };
        /// <summary>
        /// Runs parallel to _medalPlaceSpriteNames, so index 3 colours every place below third;
        /// _textPlaceColorBottom follows the same layout.
        /// </summary>
        private readonly Color[] _textPlaceColorTop = { new Color(1f, 0.86f, 0.29f), new Color(0.87f, 0.87f, 0.87f), new Color(0.92f, 0.64f, 0.07f), new Color(0.02f, 0.74f, 0.15f) };
        private readonly Color[] _textPlaceColorBottom = { new Color(0.95f, 0.7f, 0f), new Color(0.74f, 0.74f, 0.74f), new Color(0.75f, 0.43f, 0.04f), new Color(0.02f, 0.74f, 0.15f) };

        private UIFinalBattleWindowHierarchy _root;

        private PrefabsManagerNGUI _prefabsManager;
    
        private MyPlayerManager _myPlayerManager;

        private UnityEvent _unityEvent;

        private PlayerDataManager _playerDataManager;

        private TeamStats _myTeamStats;

        private TeamStats _enemyTeamStats;

        /// <summary>
        /// Experience at battle start; added to _myPlayerExpAccBattle and reward_exp in InitButtons
        /// to work out whether the player levels up.
        /// </summary>
        private int _myPlayerExpStartBattle;

        private int _myPlayerExpAccBattle;

        /// <summary>
        /// Set to true after ShowAdIfNeed runs, and reset to false by HandleAppPause on focus or
        /// pause events and by InitButtons.
        /// </summary>
        private bool _blockerDrochevaAgain;

        /// <summary>
        /// Blocks repeat reward clicks from the first click until InitButtons clears it.
        /// </summary>
        private bool wasRewardButtonClicked = false;

        private FightResult _fightResult;

        /// <summary>
        /// Gets a default instance in the constructor and is replaced on every Update; UpdateTables
        /// reads its player models.
        /// </summary>
        private UIFightStatTeamFightProcess _currentUIFightStatProcess;

        /// <summary>
        /// Holds the league window found on a reward click so LevelUpClosed can unsubscribe from
        /// that same instance.
        /// </summary>
        private LeagueWindow window;

        #endregion

        #region Public  -----------------------

        /// <summary>
        /// Fetches the shared managers, creates the window hierarchy under the NGUI root, and binds
        /// each button to its click handler before handing the hierarchy to the base window as
        /// content.
        /// </summary>
        public UIFinalBattleWindow()
            : base(false, false, false)
        {
            SingletonManager.Get(out _prefabsManager);
            SingletonManager.Get(out _myPlayerManager);
            SingletonManager.Get(out _unityEvent);
            SingletonManager.Get(out _playerDataManager);

            _root = _prefabsManager.InstantiateNGUIIn<UIFinalBattleWindowHierarchy>("UIFinalBattleWindow", nguiManager.UiRoot.gameObject);

            ButtonSet.Up(_root.homeButton, OnCloseTriggerClick);
            ButtonSet.Up(_root.continueButton, OnContinueButtonClick);
            ButtonSet.Up(_root.nextButton, OnNextButtonClick);
            ButtonSet.Up(_root.getRewardButton, OnRewardButtonClick);
            ButtonSet.Up(_root.nextTabButton, OnNextTabButtonClick);

            _currentUIFightStatProcess = new UIFightStatTeamFightProcess();

            SetContent(_root.transform);
        }
    
        /// <summary>
        /// Removes the close-trigger handler from the hierarchy before the base class clears the
        /// window.
        /// </summary>
        public override void Clear()
        {
           _root.OnCloseTrigger-= OnCloseTriggerClick;
            base.Clear();
        }

        /// <summary>
        /// Checks Visible after toggling, so focus and pause listeners are attached only while the
        /// window is shown and detached when it hides.
        /// </summary>
        public void ToggleWindow()
        {
            windowsManager.ToggleWindow(this);

            if (Visible) {
                _unityEvent.Subscribe(UnityEventType.ApplicationFocus, HandleAppPause);
                _unityEvent.Subscribe(UnityEventType.ApplicationPause, HandleAppPause);
            } else {
                _unityEvent.Unsubscribe(UnityEventType.ApplicationFocus, HandleAppPause);
                _unityEvent.Unsubscribe(UnityEventType.ApplicationPause, HandleAppPause);
            }
        }

        /// <summary>
        /// The same handler serves both focus and pause events; each one clears
        /// _blockerDrochevaAgain.
        /// </summary>
        private void HandleAppPause()
        {
            _blockerDrochevaAgain = false;
        }

        /// <summary>
        /// Entry point for a finished match. teamStats needs at least two entries, and the process
        /// argument must be a UIFightStatTeamFightProcess or the cast throws. UpdateResultMessage
        /// has to run before InitFightStatsWindow, because the crowns and frames read the
        /// _fightResult it sets.
        /// </summary>
        public void Update(TeamStats[] teamStats, int myPlayerExpStartBattle, int myPlayerExpAccBattle, IUIFightStatProcess _currenFightProcess)
        {
            Log.Info("[UIFinalBattleWindow::ExpWidget] Update final battle window");

            _currentUIFightStatProcess = (UIFightStatTeamFightProcess)_currenFightProcess;

            // Only index 0 is checked: if it is not my team, index 1 is taken as mine and index 0
            // as the enemy.
            if (teamStats[0].isMyPlayerTeam)
            {
                _myTeamStats = teamStats[0];
                _enemyTeamStats = teamStats[1];
            }
            else
            {
                _myTeamStats = teamStats[1];
                _enemyTeamStats = teamStats[0];
            }

            _myPlayerExpStartBattle = myPlayerExpStartBattle;
            _myPlayerExpAccBattle = myPlayerExpAccBattle;
        
            UpdateBackground();
            UpdateResultMessage();
            UpdateCommon();

            InitFightStatsWindow();
        }

        /// <summary>
        /// Second stage. It hides the stats tab by alpha, shows the place and reward containers,
        /// and shows the crown only on victory. UpdateFightRevard must fill the bonus unpacker
        /// before UpdateMoneyWidget reads money items from it, and StartAnimations times its wait
        /// from the animations those two steps prepared.
        /// </summary>
        private void OnNextTabButtonClick()
        {
            _root.battleStatsContainer.alpha = 0 ;

            _root.nextTabButton.gameObject.SetActive(false);
            _root.placeInfoContainer.gameObject.SetActive(true);
            _root.rewardInfoContainer.gameObject.SetActive(true);
            if(_fightResult == FightResult.victory)
            {
                _root.crownIcon.gameObject.SetActive(true);
            }

            UpdateFightStatistics();
            UpdateFightRevard();
            UpdateMoneyWidget();
            StartAnimations();
        }
        #endregion

        #region Protected  --------------------

        #endregion

        #region Private  ----------------------

        /// <summary>
        /// The splash manager is optional; without it the background texture stays as it was.
        /// </summary>
        private void UpdateBackground()
        {
            SplashScreenManager splashManager;

            if (SingletonManager.TryGet(out splashManager))
                _root.background.mainTexture = splashManager.lastInfo.texture;
        }

        /// <summary>
        /// The flag makes extra clicks do nothing until InitButtons resets it. The league window,
        /// if found, calls LevelUpClosed when it closes. If it is not found, only an error is
        /// logged and the flag stays set, so the button does nothing more.
        /// </summary>
        private void OnRewardButtonClick()
        {
            if(wasRewardButtonClicked)
            {
                return;
            }
            wasRewardButtonClicked = true;
            OnGetRewardButtonClickHandler.SafeInvoke();

            if (GuiModuleHolder.TryGet(out window))
            {
                Log.Info("[UIFinalBattleWindow::OnRewardButtonClick] Start listening League window close");
                window.OnWindowClosed += LevelUpClosed;
            }
            else
            {
                Log.Error("[UIFinalBattleWindow::OnRewardButtonClick] Cannot find League window");
            }
        }

        /// <summary>
        /// Unsubscribes first so one close calls this only once, then passes true so InitButtons
        /// skips the level-up check and shows the navigation buttons.
        /// </summary>
        private void LevelUpClosed()
        {
            Log.Info("UIFinalBattleWindow -> LevelUpClosed");
            window.OnWindowClosed -= LevelUpClosed;
            InitButtons(true);
        }

        /// <summary>
        /// The callback runs exactly once on either path: straight away when no ad is due, or
        /// handed to ShowAd otherwise. The blocker flag is set in both cases.
        /// </summary>
        private void ShowAdIfNeed(ButtonId buttonId, Action videoCallback)
        {
            if (IsNeedToShowAd(buttonId))
                ShowAd(videoCallback);
            else
                videoCallback.Invoke();

            _blockerDrochevaAgain = true;
        }

        /// <summary>
        /// Reads an integer config flag: only the value 2 means true; 0, 1 and every other value
        /// mean false.
        /// </summary>
        private bool GetBool(int i)
        {
            return i == 2 ? true : false;
        }

        /// <summary>
        /// Decides whether a button press should show an ad. The player counts as paying while the
        /// current timestamp is before the latest known payment time plus the payment lifetime
        /// constant times 60. That status picks one of two sets of config values. The checks are
        /// the master switch, a level range, a minimum fight count and the fight-count interval,
        /// and the per-button flag is read only after all of them pass.
        /// </summary>
        private bool IsNeedToShowAd(ButtonId buttonId)
        {
            TimeManager timeManager;
            SingletonManager.Get(out timeManager);

            var lastTimePayment = _myPlayerManager.model.lastTimePay;

            // Takes whichever payment time is later, the one from the player model or the one from
            // the player data manager.
            if (_playerDataManager.LastPaymentTime > lastTimePayment)
                lastTimePayment = _playerDataManager.LastPaymentTime;

            long paymentStatusLifeTimeSec = GameEngineContentMap.EngineConstants.PAYMENT_STATUS_LIFE_TIME * 60;

            var isPaymentPlayer = timeManager.CurrentTimestamp < (lastTimePayment + paymentStatusLifeTimeSec);

            Log.Info("[UIFinalBattleWindow::TryShowAd] isPaymentPlayer = {0}", isPaymentPlayer);

            var needToShowAd = isPaymentPlayer ? GetBool(GameEngineContentMap.EngineConstants.NEED_TO_SHOW_AD_PAYING) : GetBool(GameEngineContentMap.EngineConstants.NEED_TO_SHOW_AD_NOT_PAYING);

            // When the master switch is off, none of the level or fight-count rules are looked at.
            if (!needToShowAd)
                return false;

            PersistanceUserStat persistanceUserStat;
            PersistanceManager.Get(out persistanceUserStat);
            
            var playerLevel = _myPlayerManager.model.level;
            var myFightCount = persistanceUserStat.fightEndCount;

            var isNeedToShowAdHomeButton = isPaymentPlayer ? GetBool(GameEngineContentMap.EngineConstants.NEED_TO_SHOW_AD_HOME_BUTTON_PAYING) : GetBool(GameEngineContentMap.EngineConstants.NEED_TO_SHOW_AD_HOME_BUTTON_NOT_PAYING);
            var isNeedToShowAdInNextButton = isPaymentPlayer ? GetBool(GameEngineContentMap.EngineConstants.NEED_TO_SHOW_AD_NEXT_BUTTON_PAYING) : GetBool(GameEngineContentMap.EngineConstants.NEED_TO_SHOW_AD_NEXT_BUTTON_NOT_PAYING);
            var isNeedToShowAdInContinueButton = isPaymentPlayer ? GetBool(GameEngineContentMap.EngineConstants.NEED_TO_SHOW_AD_CONTINUE_BUTTON_PAYING) : GetBool(GameEngineContentMap.EngineConstants.NEED_TO_SHOW_AD_CONTINUE_BUTTON_NOT_PAYING);

            var needToShowAdLevelMin = isPaymentPlayer ? GameEngineContentMap.EngineConstants.MIN_LEVEL_FOR_SHOW_AD_PAYING : GameEngineContentMap.EngineConstants.MIN_LEVEL_FOR_SHOW_AD_NOT_PAYING;
            var needToShowAdLevelMax = isPaymentPlayer ? GameEngineContentMap.EngineConstants.MAX_LEVEL_FOR_SHOW_AD_PAYING : GameEngineContentMap.EngineConstants.MAX_LEVEL_FOR_SHOW_AD_NOT_PAYING;

            var fightCountForStartShowAd = isPaymentPlayer ? GameEngineContentMap.EngineConstants.FIGHT_COUNT_FOR_START_SHOW_AD_PAYING : GameEngineContentMap.EngineConstants.FIGHT_COUNT_FOR_START_SHOW_AD_NOT_PAYING;
            var fightCountInterval = isPaymentPlayer ? GameEngineContentMap.EngineConstants.FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_PAYING : GameEngineContentMap.EngineConstants.FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_NOT_PAYING;

            // Both level bounds are inclusive: a player exactly at the minimum or the maximum
            // still passes.
            if (needToShowAdLevelMin > playerLevel)
            {
                Log.Info("[UIFinalBattleWindow::TryShowAd] min Level for showing is {0}, player level: {1}", needToShowAdLevelMin, playerLevel);
                return false;
            }

            if (needToShowAdLevelMax < playerLevel)
            {
                Log.Info("[UIFinalBattleWindow::TryShowAd] max Level for showing is {0}, player level: {1}", needToShowAdLevelMax, playerLevel);
                return false;
            }

            // The fight count comes from persisted user stats, so it keeps counting across
            // sessions; a count below the start threshold shows no ad.
            if (fightCountForStartShowAd > myFightCount)
            {
                Log.Info("[UIFinalBattleWindow::TryShowAd] fightCountForStartShowAd for showing is {0}, myFightCount: {1}", fightCountForStartShowAd, myFightCount);
                return false;
            }

            // An ad is shown only on multiples of the interval. For example, with interval 3 and 7
            // fights, 7 % 3 = 1, so no ad, and the log reports 3 - 1 = 2 more battles. An interval
            // of 0 throws DivideByZeroException here.
            if (myFightCount % fightCountInterval != 0)
            {
                Log.Info("[UIFinalBattleWindow::TryShowAd] fightCountInterval for showing is {0}, myFightCount: {1}, battle for next showing - {2}", fightCountInterval, myFightCount, fightCountInterval - myFightCount % fightCountInterval);
                return false;
            }


            //check flags

            switch (buttonId)
            {
                case ButtonId.home_button:
                    return isNeedToShowAdHomeButton;

                case ButtonId.next_button:
                    return isNeedToShowAdInNextButton;

                case ButtonId.continue_button:
                    return isNeedToShowAdInContinueButton;

                default:
                    Log.Info("[UIFinalBattleWindow::TryShowAd] Don't need to show ad on this button");
                    return false;
            }
        }

        /// <summary>
        /// Only when an AdsManager is found is the callback handed to TryShowNonRewardedAd;
        /// otherwise only an error is logged and the callback is not called here.
        /// </summary>
        private void ShowAd(Action videoCallback)
        {
            AdsManager ads;
            SingletonManager.Get(out ads);

            if (ads != null)
                ads.TryShowNonRewardedAd(videoCallback);
            else
                Log.Error("[UIFinalBattleWindow::ShowAd] AdsManager is null ");
        }

        /// <summary>
        /// Hides the reward button and splash, then waits for the longer of the bonus and money
        /// animation times before calling InitButtons. For example, with 1.5 for bonus and 2.0 for
        /// money it waits 2.0. A length of 0 or less calls InitButtons at once, with no timer.
        /// </summary>
        private void StartAnimations()
        {
            _root.getRewardButton.transform.parent.gameObject.SetActive(false);
            _root.splashContainer.gameObject.SetActive(false);

            var bonusAnimTime = _root.bonusUnpacker.Processing(UIBaseBonusItem.ProcessType.Animations);
            var moneyAnimTime = _root.customMoneyWidget.PlayAnimation();

            var constTime = (bonusAnimTime > moneyAnimTime) ? bonusAnimTime : moneyAnimTime;

            if ( constTime> 0)
                new UnityTimer(constTime).Completeted += () => InitButtons();
            else
                InitButtons();
        }

        /// <summary>
        /// Decides which buttons follow the animations. The total experience is start plus
        /// accumulated plus reward. If its level id is above the model's level and this is not the
        /// call after a level-up, only the reward button is shown. For example, level 5 and a total
        /// that maps to level 6 hides continue, next and home. Both click guards are reset here.
        /// </summary>
        private void InitButtons(bool isLevelUped = false)
        {
            bool isViewGetReward = true;
            bool isViewNextButton = true;
            bool isViewReturnButton = true;
            bool isViewLvlUpButton = false;

            Log.Info("[UIFinalBattleWindow::StartAnimations] exp start battle:{0}, exp acc:{1}, exp reward:{2}",_myPlayerExpStartBattle, _myPlayerExpAccBattle, _myPlayerManager.model.reward_exp);
         
            var nextExp = _myPlayerExpStartBattle + _myPlayerExpAccBattle + _myPlayerManager.model.reward_exp;
            var newLevel = ExpLevelUtils.GetLevelByExp(nextExp);

            if (_myPlayerManager.model.level < newLevel.id && !isLevelUped)
            {
                isViewGetReward = false;
                isViewNextButton = false;
                isViewReturnButton = false;
                isViewLvlUpButton = true;
            }

            // Each button is toggled through its parent object, so anything else under that parent
            // shows and hides with it.
            _root.continueButton.transform.parent.gameObject.SetActive(isViewGetReward);
            _root.nextButton.transform.parent.gameObject.SetActive(isViewNextButton);
            _root.homeButton.transform.parent.gameObject.SetActive(isViewReturnButton);
            _root.getRewardButton.transform.parent.gameObject.SetActive(isViewLvlUpButton);

            _blockerDrochevaAgain = false;
            wasRewardButtonClicked = false;
        }

        /// <summary>
        /// Sets the exit text but leaves the label hidden.
        /// </summary>
        private void UpdateCommon()
        {
            _root.messageExit.text = Localisations.Get("ui.final_fight.exit");
            _root.messageExit.gameObject.SetActive(false);
        }

        /// <summary>
        /// Compares team kills, or capture scores in capture-points mode; any other mode falls back
        /// to kills through the shared default label. Equal scores mean a draw. The gradient and
        /// localisation key are set for each result and _fightResult is stored. Win and loss each
        /// send their own statistics event, a draw sends none, and every result sends FightEnd.
        /// </summary>
        private void UpdateResultMessage()
        {
            string messageKey;
            string key = string.Empty;

            int myPlayersCommandScores = 0;
            int enemyPlayersCommandScores = 0;
            switch (CraftyNetworkEngine.MultiPlayerDataStorage.gameMode)
            {
                case CraftyNetworkEngine.GameModeTypes.TEAM_DEATHMATCH:
                default:
                    myPlayersCommandScores = _myTeamStats.kills;
                    enemyPlayersCommandScores = _enemyTeamStats.kills;
                    break;
                case CraftyNetworkEngine.GameModeTypes.CAPTURE_POINTS:
                    myPlayersCommandScores = _myTeamStats.captureScores;
                    enemyPlayersCommandScores = _enemyTeamStats.captureScores;
                    break;
            }

            if (myPlayersCommandScores == enemyPlayersCommandScores)
            {
                _root.messageResult.gradientTop = new Color(0.89f, 0.89f, 0.89f);
                _root.messageResult.gradientBottom = new Color(0.81f, 0.81f, 0.81f);
                messageKey = "UI_Result_Draw";
                key = "draw";
                _fightResult = FightResult.draw;
            }
            else
            {
                if (myPlayersCommandScores > enemyPlayersCommandScores)
                {
                    _root.messageResult.gradientTop = new Color(1f, 1f, 0f);
                    _root.messageResult.gradientBottom = new Color(1f, 0.59f, 0f);
                    messageKey = "UI_Result_Victory";
                    key = "victory";
                    _fightResult = FightResult.victory;
                    key = "victory";
                    StatisticsManager.TrySendEvent(StatisticsManager.UserStat.FightWin, true, key);
                }
                else
                {
                    _root.messageResult.gradientTop = new Color(1f, 0.56f, 0f);
                    _root.messageResult.gradientBottom = new Color(0.9f, 0.32f, 0f);
                    messageKey = "UI_Result_Defeat";
                    key = "defeat";
                    _fightResult = FightResult.defeat;
                    StatisticsManager.TrySendEvent(StatisticsManager.UserStat.FightLose, true, key);
                }
            }

            _root.messageResult.text = Localisations.Get(messageKey);
            StatisticsManager.TrySendEvent(StatisticsManager.UserStat.FightEnd, true, key);
        }

        /// <summary>
        /// Passes straight on to SetMedalState, which holds all the place display logic.
        /// </summary>
        private void UpdateFightStatistics()
        {
            SetMedalState();
        }

        /// <summary>
        /// Uses the player's place from the model. Places 1 to 3 take matching medal and gradient
        /// entries by place - 1; for example, place 2 uses index 1, the silver entry. Any place of
        /// 4 or more uses index 3 and also greys the place number.
        /// </summary>
        private void SetMedalState()
        {
            int place = _myPlayerManager.model.place;

            _root.messagePlace1.text = place.ToString();
            _root.placeContainer1.gameObject.SetActive(true);

            if (place < 4)
            {
                _root.medal.spriteName = _medalPlaceSpriteNames[(place - 1)];
                _root.messagePlace2.gradientTop = _textPlaceColorTop[place - 1];
                _root.messagePlace2.gradientBottom = _textPlaceColorBottom[place - 1];

            }
            else
            {
                _root.medal.spriteName = _medalPlaceSpriteNames[3];
                _root.messagePlace1.color = new Color((float)204 / 255, (float)204 / 255, (float)204 / 255);
                _root.messagePlace2.gradientTop = _textPlaceColorTop[3];
                _root.messagePlace2.gradientBottom = _textPlaceColorBottom[3];
            }
        }

        /// <summary>
        /// Adds the model's bonus items if there are any. It also adds an EXP bonus item that
        /// starts at start plus accumulated experience and grows by reward_exp, but only when
        /// reward_exp is not zero. If Unpack returns false, the reward title and back labels are
        /// hidden.
        /// </summary>
        private void UpdateFightRevard()
        {
            _root.messageReward.text = Localisations.Get("UI_Combat_Rewards");

            if (_myPlayerManager.model.reward_bonus_items != null)
                _root.bonusUnpacker.AddBonusItems(_myPlayerManager.model.reward_bonus_items);

            int expPlayerGet = _myPlayerManager.model.reward_exp;
            if (expPlayerGet != 0)
            {
                Log.Info("[UIFinalBattleWindow::ExpWidget] Update UI final battle window with diff exp: " + expPlayerGet);
                var expBonusItem = new BonusItem("EXP", string.Empty, _myPlayerExpStartBattle + _myPlayerExpAccBattle, expPlayerGet, 0, string.Empty);
                _root.bonusUnpacker.AddBonusItem(expBonusItem);
            }

            if (!_root.bonusUnpacker.Unpack())
            {
                _root.messageReward.gameObject.SetActive(false);
                _root.messageBack.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Takes the first game-money and real-money bonuses, if present, from the items
        /// UpdateFightRevard unpacked. Each missing bonus counts as 0. The widget gets the model
        /// balance plus the bonus, together with the bonus item itself for its animation.
        /// </summary>
        private void UpdateMoneyWidget()
        {
            var moneyItemsListGame = _root.bonusUnpacker.GetBonusItem(BonusItemType.MoneyGame);
            var moneyGameBonus = moneyItemsListGame.FirstOrDefault();

            var moneyItemsListReal = _root.bonusUnpacker.GetBonusItem(BonusItemType.MoneyReal);
            var moneyRealBonus = moneyItemsListReal.FirstOrDefault();

            int moneyRealValue = (moneyRealBonus != null) ? moneyRealBonus.count : 0;
            int moneyGameValue = (moneyGameBonus != null) ? moneyGameBonus.count : 0;

            _root.customMoneyWidget.SetData(_root.moneyWidget,
                            _myPlayerManager.model.CrystalsAmount + moneyRealValue,
                            moneyRealBonus,
                            _myPlayerManager.model.GameMoneyAmount + moneyGameValue,
                            moneyGameBonus);
        }

        /// <summary>
        /// Fills the first-stage stats tab: titles, team totals, crowns, tables, then shows only
        /// the battle stats and the next-tab button. Unlike UpdateResultMessage, this switch has no
        /// default branch, so in any other mode both totals stay 0.
        /// </summary>
        private void InitFightStatsWindow()
        {
            _root.blueTitle.text = UtilsLocalization.Localize("UI_Your_Team");
            _root.redTitle.text = UtilsLocalization.Localize("UI_Enemy_Team");
            _root.blueTitleName.text = UtilsLocalization.Localize("UI_Battle_Table_Name");
            _root.redTitleName.text =  UtilsLocalization.Localize("UI_Battle_Table_Name");

            int score_count = 0 , enemy_score_count = 0;
            switch (CraftyNetworkEngine.MultiPlayerDataStorage.gameMode)
            {
                case CraftyNetworkEngine.GameModeTypes.TEAM_DEATHMATCH:
                    score_count = _myTeamStats.kills;
                    enemy_score_count = _enemyTeamStats.kills;
                    break;
                case CraftyNetworkEngine.GameModeTypes.CAPTURE_POINTS:
                    score_count = _myTeamStats.captureScores;
                    enemy_score_count = _enemyTeamStats.captureScores;
                    break;
             }

            _root.blueTotalValue.text = score_count.ToString();
            _root.redTotalValue.text = enemy_score_count.ToString();

            UpdateStatsCrownAndFrames();
            UpdateTables();

            _root.splashContainer.gameObject.SetActive(false);
            _root.placeInfoContainer.gameObject.SetActive(false);
            _root.rewardInfoContainer.gameObject.SetActive(false);
            _root.battleStatsContainer.alpha = 1;
            _root.nextTabButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Driven by _fightResult, so UpdateResultMessage must have run first. Victory shows the
        /// blue crown and frames, defeat the red ones, and a draw shows both dashes with no crown
        /// or frames.
        /// </summary>
        private void UpdateStatsCrownAndFrames()
        {
            switch (_fightResult)
            {
                case FightResult.victory:
                    _root.blueCrown.alpha = 1f;
                    _root.blueDash.alpha = 0f;
                    _root.redCrown.alpha = 0;
                    _root.redDash.alpha = 1f;
                    _root.blueFrames.alpha = 1f;
                    _root.redFrames.alpha = 0;
                    break;
                case FightResult.defeat:
                    _root.blueCrown.alpha = 0f;
                    _root.blueDash.alpha = 1f;
                    _root.redCrown.alpha = 1f;
                    _root.redDash.alpha = 0f;
                    _root.blueFrames.alpha = 0;
                    _root.redFrames.alpha = 1f;
                    break;
                case FightResult.draw:
                    _root.blueCrown.alpha = 0;
                    _root.redCrown.alpha = 0;
                    _root.blueDash.alpha = 1f;
                    _root.redDash.alpha = 1f;
                    _root.blueFrames.alpha = 0;
                    _root.redFrames.alpha = 0;
                    break;
                default:                   
                    break;
            }
        }

        /// <summary>
        /// Rebuilds both tables from scratch: it clears the grids, splits all player models by team
        /// flag, sorts each side with Sort, and clones the hidden template row for every player.
        /// </summary>
        private void UpdateTables()
        {
            ClearGrid(_root.blueGrid);
            ClearGrid(_root.redGrid);
            var modelsList = new List<PlayerStatsModel>(_currentUIFightStatProcess.playersHolder.models.Values);
            var myCommandStats = modelsList.Where(data => data.InMyPlayerTeam == true).ToList();
            var enemyCommandStats = modelsList.Where(data => data.InMyPlayerTeam == false).ToList();

            myCommandStats.Sort(Sort);
            enemyCommandStats.Sort(Sort);

            _root.templateItem.gameObject.SetActive(false);
            var blueColor = new Color((float)129 / 255, (float)183 / 255, (float)242 / 255, 1);
            var redColor = new Color((float)255 / 255, (float)154 / 255, (float)99 / 255, 1);
            UpdateTable(_root.blueGrid, myCommandStats, blueColor);
            UpdateTable(_root.redGrid, enemyCommandStats, redColor);
        }

        /// <summary>
        /// Row position sets the medal: rows 0 to 2 use medal entries 0 to 2, and later rows share
        /// entry 3 with a grey place number. Row names are zero-padded indices such as "00" and
        /// "01", so name order matches row order. The local player's row has every text field in
        /// yellow; other rows colour only level and nickname with the team colour.
        /// </summary>
        private void UpdateTable(UIGrid grid, List<PlayerStatsModel> commandStats, Color textColor)
        {
            for (int i = 0; i < commandStats.Count; i++)
            {
                var playerItem = NGUITools.AddChild(grid.gameObject, _root.templateItem.gameObject);
                playerItem.name = string.Format("{0:00}", i);
                var playerHierarchy = playerItem.GetComponent<UIFinalBattleFightStatItemHierarchy>();

                var data = commandStats[i];
                var me = data.IsMyPlayer;
                Color placeGrey = new Color(0.8f, 0.8f, 0.8f, 1f);
                if (i <= 2)
                {
                    playerHierarchy.placeMedal.spriteName = _medalPlaceSpriteNames[i];
                }
                else
                {
                    playerHierarchy.placeMedal.spriteName = _medalPlaceSpriteNames[3];
                    playerHierarchy.place.color = placeGrey;
                    playerHierarchy.place.effectColor = placeGrey;
                }
                   
                    playerHierarchy.place.text = (i + 1).ToString();
                    playerHierarchy.level.text = data.level.ToString();
                    playerHierarchy.nick.text = data.nickname;
                    
                    playerHierarchy.kills.text = data.KillFragsCount.ToString();
                    playerHierarchy.assists.text = data.AssistsCurrent.ToString();
                    playerHierarchy.scores.text = data.ScoresCurrent.ToString();
    

         
                if (me)
                {
                    playerHierarchy.level.color = Color.yellow;
                    playerHierarchy.nick.color = Color.yellow;
                    playerHierarchy.kills.color = Color.yellow;
                    playerHierarchy.assists.color = Color.yellow;
                    playerHierarchy.scores.color = Color.yellow;
                  
                    playerHierarchy.level.effectColor = Color.yellow;
                    playerHierarchy.nick.effectColor = Color.yellow; 
                    playerHierarchy.kills.effectColor = Color.yellow;
                    playerHierarchy.assists.effectColor = Color.yellow;
                    playerHierarchy.scores.effectColor = Color.yellow;
                  
                }
                else
                {
                    playerHierarchy.level.color = textColor;
                    playerHierarchy.nick.color = textColor;
                    playerHierarchy.level.effectColor = textColor;
                    playerHierarchy.nick.effectColor = textColor;
                }

                playerHierarchy.Me.gameObject.SetActive(me);
                NGUITools.SetActive(playerItem, true);
            }
        }

        /// <summary>
        /// Each child is detached before Destroy because Unity destroys objects only at the end of
        /// the frame. Without the detach, childCount would never drop and this loop would not end.
        /// </summary>
        private void ClearGrid(UIGrid grid)
        {
            while (grid.transform.childCount > 0)
            {
                var child = grid.transform.GetChild(0);
                child.parent = null;
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Ascending by place, with equal places broken by SortyByScores. For example, places 1 and
        /// 2 order directly, while two players on place 3 are ordered by scores.
        /// </summary>
        private int Sort(PlayerStatsModel first, PlayerStatsModel second)
        {
            int res = first.place.CompareTo(second.place);
            return res == 0 ? SortyByScores(first, second) : res;
        }

        /// <summary>
        /// Higher scores come first, then higher kills. For example, scores 40 and 40 with kills 5
        /// and 3 put the 5-kill player first.
        /// </summary>
        int SortyByScores(PlayerStatsModel first, PlayerStatsModel second)
        {
            var res = second.ScoresCurrent.CompareTo(first.ScoresCurrent);
            if (res == 0)
            {
                res = second.KillFragsCount.CompareTo(first.KillFragsCount);
                // Дополнительная сортировка по Id, чтобы таблица не прыгала,
                // если игроки имеют одинаковыми показатели фрагов и очков.
                return res == 0 ? first.persId.CompareTo(second.persId) : res;
            }
            return res;
        }
        #endregion
    }
}
