/*
 * Reports a one-time funnel of onboarding milestones by sending numeric event codes through
 * httpStatisticsOnline_. Most handlers act only when statisticsDataSaver_.IsFirstLoad is true.
 * Each also checks an in-memory flag so its code is sent at most once per run. Some handlers share
 * a flag, so whichever fires first wins and suppresses its sibling. Outside the first session,
 * only two kinds of event are sent: the persisted combat-restart events and the repeat quit codes.
 * Init must run before any handler, because every handler dereferences the singletons it resolves.
 */
using SolleTo.Infrastructure;
using EvriNex;
using UnityEngine;

namespace Game
{
    public class StatisticsDataManager : PermanentSingleton, IStatisticsDataManager
    {
        private StatisticsDataSaver statisticsDataSaver_;
        private CraftyNetworkEngine.Statistics.HttpStatisticsOnline httpStatisticsOnline_;
        private PlayerDataManager playerDataManager_;

        /// <summary>
        /// Per-run "already sent" flags. They are not persisted, but IsFirstLoad is false on every
        /// later launch, so the first-session events they guard can fire only during the first
        /// launch.
        /// </summary>
        private bool isLobbyEverLoaded;
        private bool returnToLobbyFromCombat;
        private bool arsenalClicked;
        private bool selectGameModeClicked;
        private bool nicknameSelected;
        private bool selectGameModeClosed;
        private bool battleTableShown;
        private bool combatStarted;
        private bool firstDamageDealt;
        private bool firstDeathOrKilling;
        private bool combatEnded;
        private bool quitFromCombat;

        private bool sandboxLoaded_;

        public override void Init()
        {
            SingletonManager.Get(out statisticsDataSaver_);
            SingletonManager.Get(out httpStatisticsOnline_);
            SingletonManager.Get(out playerDataManager_);
        }

        /// <summary>
        /// The first call in the first session sends 14. A later lobby load sends 29 once, but only
        /// after one of the combat-quit handlers has set quitFromCombat.
        /// </summary>
        public void OnLobbyLoaded()
        {
            if (!statisticsDataSaver_.IsFirstLoad)
            {
                return;
            }
            if (!isLobbyEverLoaded)
            {
                isLobbyEverLoaded = true;
                httpStatisticsOnline_.SendEventCommand(14, false);
            }
            else if (quitFromCombat && !returnToLobbyFromCombat)
            {
                returnToLobbyFromCombat = true;
                httpStatisticsOnline_.SendEventCommand(29, false);
            }
        }

        /// <summary>
        /// Sends nothing; the flag only decides which code SelectGameModeClicked sends later.
        /// </summary>
        public void ArsenalClicked()
        {
            if (statisticsDataSaver_.IsFirstLoad)
            {
                arsenalClicked = true;
            }
        }

        public void SelectGameModeClicked()
        {
            // Sends 16 if ArsenalClicked ran earlier in this session, otherwise 15.
            if (statisticsDataSaver_.IsFirstLoad && !selectGameModeClicked)
            {
                selectGameModeClicked = true;

                if (arsenalClicked)
                {
                    httpStatisticsOnline_.SendEventCommand(16, false);
                }
                else
                {
                    httpStatisticsOnline_.SendEventCommand(15, false);
                }
            }
        }

        public void NicknameSelected()
        {
            if (statisticsDataSaver_.IsFirstLoad && !nicknameSelected)
            {
                nicknameSelected = true;
                httpStatisticsOnline_.SendEventCommand(17, false);
            }
        }

        /// <summary>
        /// Shares selectGameModeClosed with SelectGameModeClosed, so only the first of the two
        /// sends its code, 18 or 19.
        /// </summary>
        public void SelectGameModeStart()
        {
            if (statisticsDataSaver_.IsFirstLoad && !selectGameModeClosed)
            {
                selectGameModeClosed = true;
                httpStatisticsOnline_.SendEventCommand(18, true);
            }
        }

        public void SelectGameModeClosed()
        {
            if (statisticsDataSaver_.IsFirstLoad && !selectGameModeClosed)
            {
                selectGameModeClosed = true;
                httpStatisticsOnline_.SendEventCommand(19, false);
            }
        }

        public void BattleTableShown()
        {
            if (statisticsDataSaver_.IsFirstLoad && !battleTableShown)
            {
                battleTableShown = true;
                httpStatisticsOnline_.SendEventCommand(20, false);
            }
        }

        /// <summary>
        /// The three combat-start handlers share combatStarted. Only the first one sends its own
        /// code (21, 22 or 37). Every call then falls through to CombatStartedAgain.
        /// </summary>
        public void CombatStartedByClick()
        {
            if (statisticsDataSaver_.IsFirstLoad && !combatStarted)
            {
                combatStarted = true;
                httpStatisticsOnline_.SendEventCommand(21, false);
            }

            CombatStartedAgain();
        }

        public void CombatStartedByTimeout()
        {
            if (statisticsDataSaver_.IsFirstLoad && !combatStarted)
            {
                combatStarted = true;
                httpStatisticsOnline_.SendEventCommand(22, false);
            }

            CombatStartedAgain();
        }

        public void CombatStartedAuto()
        {
            if (statisticsDataSaver_.IsFirstLoad && !combatStarted)
            {
                combatStarted = true;
                httpStatisticsOnline_.SendEventCommand(37, false);
            }

            CombatStartedAgain();
        }

        /// <summary>
        /// Acts only on later launches, on the first combat start of the run. The day flags are
        /// persisted and saved right away, so 401 and 402 are each sent at most once per save file.
        /// Example: a player registered today starts a fight on the second launch, so 401 is sent
        /// and the flag is saved. A third launch the same day sends nothing, because the same-day
        /// flag is set and the registered-yesterday check fails.
        /// </summary>
        private void CombatStartedAgain()
        {
            if (!statisticsDataSaver_.IsFirstLoad && !combatStarted)
            {
                combatStarted = true;

                if (playerDataManager_.IsRegisteredToday() 
                    && !statisticsDataSaver_.StatisticsSaveData.IsCombatStartedAgainSameDay)
                {
                    httpStatisticsOnline_.SendEventCommand(401, false);
                    statisticsDataSaver_.StatisticsSaveData.IsCombatStartedAgainSameDay = true;
                    statisticsDataSaver_.Save();
                }
                else if (playerDataManager_.IsRegisteredYesterday() 
                         && !statisticsDataSaver_.StatisticsSaveData.IsCombatStartedAgainNextDay)
                {
                    httpStatisticsOnline_.SendEventCommand(402, false);
                    statisticsDataSaver_.StatisticsSaveData.IsCombatStartedAgainNextDay = true;
                    statisticsDataSaver_.Save();
                }
            }
        }

        public void FirstDamageDealt()
        {
            if (statisticsDataSaver_.IsFirstLoad && !firstDamageDealt)
            {
                firstDamageDealt = true;
                httpStatisticsOnline_.SendEventCommand(23, false);
            }
        }

        /// <summary>
        /// FirstKill and FirstDeath share one flag, so only whichever happens first is reported (25
        /// or 24).
        /// </summary>
        public void FirstKill()
        {
            if (statisticsDataSaver_.IsFirstLoad && !firstDeathOrKilling)
            {
                firstDeathOrKilling = true;
                httpStatisticsOnline_.SendEventCommand(25, false);
            }
        }

        public void FirstDeath()
        {
            if (statisticsDataSaver_.IsFirstLoad && !firstDeathOrKilling)
            {
                firstDeathOrKilling = true;
                httpStatisticsOnline_.SendEventCommand(24, false);
            }
        }

        public void CombatEnded()
        {
            if (statisticsDataSaver_.IsFirstLoad && !combatEnded)
            {
                combatEnded = true;
                httpStatisticsOnline_.SendEventCommand(26, false);
            }
        }

        /// <summary>
        /// The first quit of the first session sends 27. Every other call, including later ones in
        /// the first session, sends 301.
        /// </summary>
        public void NextBattleClicked()
        {
            if (statisticsDataSaver_.IsFirstLoad && !quitFromCombat)
            {
                quitFromCombat = true;
                httpStatisticsOnline_.SendEventCommand(27, true);
            }
            else
            {
                httpStatisticsOnline_.SendEventCommand(301, true);
            }
        }

        /// <summary>
        /// Mirrors NextBattleClicked: 28 for the first quit of the first session, 302 for every
        /// call after that.
        /// </summary>
        public void BackToLobbyClicked()
        {
            if (statisticsDataSaver_.IsFirstLoad && !quitFromCombat)
            {
                quitFromCombat = true;
                httpStatisticsOnline_.SendEventCommand(28, true);
            }
            else
            {
                httpStatisticsOnline_.SendEventCommand(302, true);
            }
        }

        /// <summary>
        /// Shares quitFromCombat with the other quit handlers but has no fallback code, so repeat
        /// calls send nothing.
        /// </summary>
        public void ContinueClicked()
        {
            if (statisticsDataSaver_.IsFirstLoad && !quitFromCombat)
            {
                quitFromCombat = true;
                httpStatisticsOnline_.SendEventCommand(38, false);
            }
        }

        public void SandboxLoaded()
        {
            if (statisticsDataSaver_.IsFirstLoad && !sandboxLoaded_)
            {
                sandboxLoaded_ = true;
                httpStatisticsOnline_.SendEventCommand(30, false);
            }
        }
    }
}
