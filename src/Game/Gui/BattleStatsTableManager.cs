using System;
using System.Linq;
using CraftyNetworkEngine;
using Extensions;
using EvriNex;
using EvriNex.Player;
using RemoteData.Socket;
using SolleTo.Infrastructure;

namespace Game.Gui
{
    /// <summary>
    /// The match's stats table, opened from the score counter, and the final window the results
    /// open; its buttons are passed on to the match's logic.
    /// </summary>
    public class BattleStatsTableManager : Singleton
    {
        public event Action HomeButtonClicked;
        public event Action NextButtonClicked;
        public event Action ContinueButtonClicked;

        private NetworkPlayersManager networkPlayersManager_;
        private MyPlayerManager myPlayerManager_;
        private UIFightStatWindow statWindow_;
        private UIFinalBattleWindow finalWindow_;
        private TeamStats[] teamStats_ = new TeamStats[0];

        public override void Init()
        {
            SingletonManager.Get(out myPlayerManager_);
            if (SingletonManager.TryGet(out networkPlayersManager_))
            {
                networkPlayersManager_.StatsRecieved += HandleStatsRecieved;
                networkPlayersManager_.StatsUpdated += HandleStatsUpdated;
            }
        }

        public override void Dispose()
        {
            if (networkPlayersManager_ != null)
            {
                networkPlayersManager_.StatsRecieved -= HandleStatsRecieved;
                networkPlayersManager_.StatsUpdated -= HandleStatsUpdated;
            }
            DestroyFinalBattleWindow();
            if (statWindow_ != null)
            {
                statWindow_.Dispose();
                statWindow_ = null;
            }
        }

        public void ToggleBattleStatisticWindow()
        {
            GetStatWindow().UpdateTable();
            statWindow_.ToggleWindow();
        }

        /// <summary>
        /// The final window's prefab has no timer, so the stage time shows on the score counter only.
        /// </summary>
        public void SetTimerFinalBattleWindow(string time, bool critical)
        {
        }

        public void DestroyFinalBattleWindow()
        {
            if (finalWindow_ == null)
            {
                return;
            }
            finalWindow_.OnHomeButtonClickHandler -= HandleHomeButtonClick;
            finalWindow_.OnNextBattleButtonClickHandler -= HandleNextButtonClick;
            finalWindow_.OnContinueBattleButtonClickHandler -= HandleContinueButtonClick;
            finalWindow_.OnGetRewardButtonClickHandler -= HandleGetRewardButtonClick;
            finalWindow_.Dispose();
            finalWindow_ = null;
        }

        private UIFightStatWindow GetStatWindow()
        {
            if (statWindow_ == null)
            {
                statWindow_ = new UIFightStatWindow();
            }
            statWindow_.SetTeamStats(teamStats_);
            return statWindow_;
        }

        /// <summary>
        /// The teams' totals also go to the score counter, with the crown on the team ahead in kills.
        /// </summary>
        private void HandleStatsRecieved(TeamDataMessage[] teamData, int mySide)
        {
            teamStats_ = teamData.Select(team => new TeamStats
            {
                side = team.side,
                isMyPlayerTeam = team.side == mySide,
                kills = team.kills,
                captureScores = (int)team.scores
            }).ToArray();
            ScoreCounterHud scoreCounterHud;
            if (!GuiModuleHolder.TryGet(out scoreCounterHud))
            {
                return;
            }
            foreach (TeamStats team in teamStats_)
            {
                scoreCounterHud.SetScore(team.kills, team.captureScores, team.isMyPlayerTeam);
            }
            scoreCounterHud.SetCrown(teamStats_.FirstOrDefault(team => teamStats_.All(other => other == team || team.kills > other.kills)));
        }

        /// <summary>
        /// The results of a match between two teams open the final window.
        /// </summary>
        private void HandleStatsUpdated()
        {
            if (teamStats_.Length < 2 || finalWindow_ != null)
            {
                return;
            }
            UIFightStatWindow statWindow = GetStatWindow();
            finalWindow_ = new UIFinalBattleWindow();
            finalWindow_.OnHomeButtonClickHandler += HandleHomeButtonClick;
            finalWindow_.OnNextBattleButtonClickHandler += HandleNextButtonClick;
            finalWindow_.OnContinueBattleButtonClickHandler += HandleContinueButtonClick;
            finalWindow_.OnGetRewardButtonClickHandler += HandleGetRewardButtonClick;
            finalWindow_.ToggleWindow();
            finalWindow_.Update(teamStats_, myPlayerManager_.model.ExpCurrent, myPlayerManager_.model.ExpAcc, statWindow.currentUIFightStatProcess);
        }

        /// <summary>
        /// Home closes the final window before the lobby loads, as Next and Continue do before they
        /// leave (closed later, with the state, it would give the lobby back the battle HUD).
        /// </summary>
        private void HandleHomeButtonClick()
        {
            DestroyFinalBattleWindow();
            HomeButtonClicked.SafeInvoke();
        }

        private void HandleNextButtonClick()
        {
            NextButtonClicked.SafeInvoke();
        }

        private void HandleContinueButtonClick()
        {
            ContinueButtonClicked.SafeInvoke();
        }

        /// <summary>
        /// The match's exp reward takes the player to a new level: it is sent to the server, and the
        /// league window that the final window waits for opens with the level's rewards.
        /// </summary>
        private void HandleGetRewardButtonClick()
        {
            SingletonManager.Get<Game.GameStates.PlayerMoodLogic>().CheckExpAcc(myPlayerManager_.model.reward_exp);
        }
    }
}
