/*
 * Records, once per saved profile, how long the player took between onboarding milestones, and
 * reports each gap to PistatConductor as a coarse bucket. Each milestone method checks a flag in
 * the saved statistics, sets it together with the current Unix time, saves, and then sends the
 * interval measured from an earlier milestone's timestamp. The milestones run from tutorial finish
 * to lobby load, then to the PvE, PvP or team clicks. A second chain runs from PvP click to PvP
 * load, then to PvP start, quit or hard reconnect. Init must run first, because every method uses
 * the conductor and data saver it fetches.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using Game.Gui;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Задача этого класса передавать информацию в пиштат
    /// тайминги интересующих часовых интервалов
    /// </summary>
    [Obsolete]
    public class PistatStatisticsManager : PermanentSingleton
    {
        #region Data members
        private PistatConductor pistatConductor_;
        /// <summary>
        /// Counts soft reconnects in memory only. It is never saved, so it starts from zero each
        /// time the instance is created.
        /// </summary>
        private int reconnectCount_;
        private StatisticsDataSaver statisticsDataSaver_;
        #endregion

        #region Constructors
        public PistatStatisticsManager()
        {
        }
        #endregion

        #region Properties - private
        private int CurrentTime
        {
            get
            {
                return TimeUtils.DateTimeToUnixTimestamp(DateTime.Now);
            }
        }

        private StatisticsSaveData SaveData
        {
            get
            {
                return statisticsDataSaver_.StatisticsSaveData;
            }
        }
        #endregion

        #region Methods

        #region Init
        public override void Init()
        {
            SingletonManager.Get(out pistatConductor_);
            SingletonManager.Get(out statisticsDataSaver_);
        }
        #endregion Init

        #region Initial Statistics Time Events

        /// <summary>
        /// Событие "Лобби успешно загружено и готово к игре"
        /// </summary>
        public void LobbyLoaded()
        {
            if (SaveData.isLobbyEverLoaded)
            {
                return;
            }

            SaveData.isLobbyEverLoaded = true;
            SaveData.lobbyLoadedTime = CurrentTime;
            statisticsDataSaver_.Save();
            // The lobby interval is measured from the tutorial finish time that TutorialFinished
            // recorded.
            pistatConductor_.SendLobbyFirstLoad(GetInterval(SaveData.tutorialFinishedTime, SaveData.lobbyLoadedTime));
        }

        /// <summary>
        /// Клик на кнопке "ПВЕ"
        /// </summary>
        public void PveClicked()
        {
            if (SaveData.pveButtonClicked)
            {
                return;
            }

            SaveData.pveButtonClicked = true;
            SaveData.pveClickedTime = CurrentTime;
            statisticsDataSaver_.Save();
            // Also sends whether PvP was already clicked, so the order in which the player tried
            // the modes can be seen.
            pistatConductor_.SendPveFirstClick(GetInterval(SaveData.lobbyLoadedTime, SaveData.pveClickedTime),
                SaveData.pvpButtonClicked);
        }

        /// <summary>
        /// Клик на кнопке "ПВП"
        /// </summary>
        public void PvpClicked()
        {
            if (SaveData.pvpButtonClicked)
            {
                return;
            }

            SaveData.pvpButtonClicked = true;
            SaveData.pvpClickedTime = CurrentTime;
            statisticsDataSaver_.Save();
            pistatConductor_.SendPvpFirstClick(GetInterval(SaveData.lobbyLoadedTime, SaveData.pvpClickedTime),
                SaveData.pveButtonClicked, SaveData.teamPvpButtonClicked);
        }

        /// <summary>
        ///переподключение к ПВП после хардового рестарта клиента
        /// </summary>
        public void PvpHardReconnect()
        {
            // PvpHardReconnect, PvpQuit and PvpStarted share isPvpEverStarted and pvpStartedTime,
            // so only whichever of the three comes first is ever sent.
            if (SaveData.isPvpEverStarted)
            {
                return;
            }

            SaveData.isPvpEverStarted = true;
            SaveData.pvpStartedTime = CurrentTime;
            statisticsDataSaver_.Save();
            pistatConductor_.SendPvpFirstReconnect(GetInterval(SaveData.pvpLoadedTime, SaveData.pvpStartedTime));
        }

        /// <summary>
        /// Событие "ПВП успешно загружен и готов к игре"
        /// </summary>
        public void PvpLoaded()
        {
            if (SaveData.isPvpEverLoaded)
            {
                return;
            }

            SaveData.isPvpEverLoaded = true;
            SaveData.pvpLoadedTime = CurrentTime;
            statisticsDataSaver_.Save();
            // The PvP load interval is measured from the first PvP click time.
            pistatConductor_.SendPvpFirstLoaded(GetInterval(SaveData.pvpClickedTime, SaveData.pvpLoadedTime));
        }

        /// <summary>
        /// Событие "выход с лоадера пвп"
        /// </summary>
        public void PvpQuit()
        {
            if (SaveData.isPvpEverStarted)
            {
                return;
            }

            SaveData.isPvpEverStarted = true;
            SaveData.pvpStartedTime = CurrentTime;
            statisticsDataSaver_.Save();
            pistatConductor_.SendPvpFirstQuit(GetInterval(SaveData.pvpLoadedTime, SaveData.pvpStartedTime));
        }

        /// <summary>
        /// переподключение к ПВП живого клиента
        /// </summary>
        public void PvpSoftReconnect()
        {
            // Unlike the other events, this one has no saved flag: every soft reconnect is sent
            // with the running count.
            reconnectCount_++;
            pistatConductor_.SendSoftReconnect(reconnectCount_);
        }

        /// <summary>
        /// Событие "Успешный вход в пвп клиента"
        /// </summary>
        public void PvpStarted()
        {
            if (SaveData.isPvpEverStarted)
            {
                return;
            }

            SaveData.isPvpEverStarted = true;
            SaveData.pvpStartedTime = CurrentTime;
            statisticsDataSaver_.Save();
            pistatConductor_.SendPvpFirstStarted(GetInterval(SaveData.pvpLoadedTime, SaveData.pvpStartedTime));
        }

        /// <summary>
        /// Клик на кнопке ТИММОД
        /// </summary>
        public void TeamPvpClicked()
        {
            if (SaveData.teamPvpButtonClicked)
            {
                return;
            }

            SaveData.teamPvpButtonClicked = true;
            SaveData.teamPvpClickedTime = CurrentTime;
            statisticsDataSaver_.Save();
            pistatConductor_.SendTeamPvpFirstClick(GetInterval(SaveData.lobbyLoadedTime, SaveData.teamPvpClickedTime),
                SaveData.pveButtonClicked, SaveData.pvpButtonClicked);
        }

        /// <summary>
        /// Событие "досучил до конца обучалки", в случае повторного обучения срабатывает снова!
        /// </summary>
        public void TutorialFinished()
        {
            // Gated on IsFirstLoad rather than on a saved flag, so while it is true every finish
            // overwrites tutorialFinishedTime. That moves the start point of the interval
            // LobbyLoaded reports.
            if (statisticsDataSaver_.IsFirstLoad == false)
            {
                return;
            }

            SaveData.tutorialFinishedTime = CurrentTime;
            statisticsDataSaver_.Save();
        }

        /// <summary>
        /// Rounds a gap up to the next bucket of 10, 30, 60, 90 or 120, and returns 9999 for
        /// anything longer. For example, 145 - 100 = 45 falls into 60, and a negative gap, with end
        /// before start, falls into 10.
        /// </summary>
        private static int GetInterval(int startTime, int endTime)
        {
            int timeDiff = endTime - startTime;
            if (timeDiff <= 10)
            {
                return 10;
            }

            if (timeDiff <= 30)
            {
                return 30;
            }

            if (timeDiff <= 60)
            {
                return 60;
            }

            if (timeDiff <= 90)
            {
                return 90;
            }

            if (timeDiff <= 120)
            {
                return 120;
            }

            return 9999;
        }
        #endregion

        #endregion
    }
}
