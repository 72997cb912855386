/*
 * Builds the top-center score widget from a prefab, registers it with the HUD state switcher, and
 * wires its button to toggle the battle statistics window. Resubscribe fetches the stats manager
 * and the current island's data, then shows either the team deathmatch widget or the capture
 * points widget depending on the game mode. SetTimer, SetScore and SetCrown write only into the
 * widget that matches the current mode. The capture-points progress bars divide by the island's
 * needed capture score, so Resubscribe must run before SetScore in that mode. One flag, shared by
 * both timer branches, limits the timeout message to once per critical stretch.
 */
namespace Game.Gui {
	using global::Content;
	using CraftyNetworkEngine;
    using EvriNex.Gui;
	using UnityEngine;
	using Game.Gui;
	using SolleTo.Infrastructure;
	
	public class ScoreCounterHud : HeadUpDisplay {

		/// <summary>
		/// Default for intTime in SetTimer, meaning no numeric time came with the text, so the
		/// ending animation is skipped.
		/// </summary>
		public const int DOESNT_RECEIVE_TIME = -1;
		
		private UIScoreWidgetHierarchyProject hierarchy_;
		private BattleStatsTableManager battleStatsTableManager_;
		/// <summary>
		/// The time label's color from the prefab, restored by both timer branches whenever the
		/// timer is not critical.
		/// </summary>
		private Color tempColor_;
		/// <summary>
		/// Set when the timeout message has been reported; cleared only by a non-critical call with
		/// non-empty text, which re-arms the message.
		/// </summary>
		private bool notifShowed_;
		private CommonIslandsEntries islandData_;
		
		public ScoreCounterHud()
		{
			hierarchy_ = prefabsManager.InstantiateNGUIIn<UIScoreWidgetHierarchyProject>("UIScoreWidgetProject", nguiManager.UiRoot.TopCenterContainer.gameObject);

			// Read before any SetTimer call can turn the label red, so it holds the prefab's
			// normal color.
			tempColor_ = hierarchy_.tfTimeLabel.color;
			
			hudStateSwitcher.Register((long)HudSateType.ShowScoreCounter, hierarchy_);

            ButtonSet.Up(hierarchy_.button, HandleScoreClick, ButtonSetGroup.HudScore, true, false );
		}

        public override void Resubscribe()
        {
	        SingletonManager.TryGet<BattleStatsTableManager>(out battleStatsTableManager_);

	        ContentMap.CommonIslands.TryGetValue(MultiPlayerDataStorage.islandId, out islandData_);
	        SelectWidget();
        }

        private void SelectWidget()
        {
	        if (MultiPlayerDataStorage.gameMode == GameModeTypes.TEAM_DEATHMATCH)
	        {
				hierarchy_.tfWidget.gameObject.SetActive(true);
				hierarchy_.cpWidget.gameObject.SetActive(false);
	        }else if (MultiPlayerDataStorage.gameMode == GameModeTypes.CAPTURE_POINTS)
	        {
				hierarchy_.tfWidget.gameObject.SetActive(false);
				hierarchy_.cpWidget.gameObject.SetActive(true);
	        }
        }
        
        public void SetNotification(string text, Vector3 color)
        {
	        hierarchy_.notificationLabel.text = text;

	        // A zero vector keeps the current color, so pure black cannot be set through this
	        // method; the x, y, z components become red, green and blue with full alpha.
	        if (color != Vector3.zero)
	        {
		        hierarchy_.notificationLabel.color = new Color(color.x, color.y, color.z);
	        }
        }
        
        
        public void SetTimer(string text, bool critical, bool isEnding, bool notif = true, int intTime = ScoreCounterHud.DOESNT_RECEIVE_TIME)
        {
	        // Runs on every timer update, so the visible widget follows the current mode even if
	        // the mode changed after Resubscribe.
	        SelectWidget();
	        if (MultiPlayerDataStorage.gameMode == GameModeTypes.TEAM_DEATHMATCH)
	        {
				hierarchy_.tfTimeLabel.text = text;
		        // The ending animation plays only when a real time was passed and isEnding is
		        // true.
		        if (intTime != ScoreCounterHud.DOESNT_RECEIVE_TIME)
		        {
					if(isEnding)
						hierarchy_.tfTimerAnimation.ShowLabelWithTime(intTime);
		        }

				if (critical)
				{
					hierarchy_.tfTimeLabel.color = Color.red;
					if (hierarchy_.tfTimeLabelTweenScale)
					{
						hierarchy_.tfTimeLabelTweenScale.ResetToBeginning ();
						hierarchy_.tfTimeLabelTweenScale.PlayForward ();
					}

					// Example: the first critical call with text "0:10" and notif true reports the
					// timeout message; later critical calls stay silent until a non-critical call
					// with non-empty text clears the flag.
					if ( notif && !notifShowed_ && !string.IsNullOrEmpty(text))
					{
						notifShowed_ = true;
						MessageBroadcaster.ReportInfo(Localisations.Get("Battle_Messages_TimeOut"));
					}
				}
				else
				{
					// An empty text leaves the flag as it is, so blanking the label does not
					// re-arm the message.
					if(!string.IsNullOrEmpty(text))
		                notifShowed_ = false;
				    hierarchy_.tfTimeLabel.color = tempColor_;
				}
	        }
	        else if (MultiPlayerDataStorage.gameMode == GameModeTypes.CAPTURE_POINTS)
	        {
		        hierarchy_.cpTimeLabel.text = text;
		        if (intTime != ScoreCounterHud.DOESNT_RECEIVE_TIME)
		        {
			        if(isEnding)
				        hierarchy_.cpTimerAnimation.ShowLabelWithTime(intTime);
		        }

		        // Unlike the deathmatch branch, this branch turns the label red but plays no scale
		        // tween.
		        if (critical)
		        {
			        hierarchy_.cpTimeLabel.color = Color.red;

			        if ( notif && !notifShowed_ && !string.IsNullOrEmpty(text))
			        {
				        notifShowed_ = true;
				        MessageBroadcaster.ReportInfo(Localisations.Get("Battle_Messages_TimeOut"));
			        }
		        }
		        else
		        {
			        if(!string.IsNullOrEmpty(text))
				        notifShowed_ = false;
			        hierarchy_.cpTimeLabel.color = tempColor_;
		        }
	        }
        }

        public void SetScore(int teamScore, int captureScores, bool isMyTeam)
        {
	        if (MultiPlayerDataStorage.gameMode == GameModeTypes.TEAM_DEATHMATCH)
	        {
		        if (isMyTeam)
		        {
			        hierarchy_.tfMyTeamScore.text = teamScore.ToString();
		        }
		        else
		        {
			        hierarchy_.tfEnemyTeamScore.text = teamScore.ToString();
		        }
	        }else if (MultiPlayerDataStorage.gameMode == GameModeTypes.CAPTURE_POINTS)
	        {
		        if (isMyTeam)
		        {
			        hierarchy_.cpMyTeamScore.text = captureScores.ToString();
			        // Progress is the fraction of the needed score, e.g. 150 of 300 gives 0.5;
			        // islandData_ comes from Resubscribe.
			        hierarchy_.cpMyTeamProgress.value = (float)captureScores/islandData_.capture_need_score;
		        }
		        else
		        {
			        hierarchy_.cpEnemyTeamScore.text = captureScores.ToString();
			        hierarchy_.cpEnemyTeamProgress.value = (float)captureScores/islandData_.capture_need_score;
		        }
	        }
        }
	
	    public void SetCrown(TeamStats winTeam)
	    {
		    // Because this is fixed at true, the first crown shows only when the winner is the
		    // local player's team; a null winner hides both crowns.
		    bool bIsMyTeam = true;
		    if (MultiPlayerDataStorage.gameMode == GameModeTypes.TEAM_DEATHMATCH)
		    {
			    hierarchy_.tfMyTeamCrown.gameObject.SetActive(winTeam != null && winTeam.isMyPlayerTeam == bIsMyTeam);
			    
			    hierarchy_.tfEnemyTeamCrown.gameObject.SetActive(winTeam != null && winTeam.isMyPlayerTeam == false);
		    }
	    }
    
		private void HandleScoreClick()
        {
			// The manager may be missing if TryGet found none in Resubscribe, and then a click
			// does nothing.
			if(battleStatsTableManager_!=null)
                battleStatsTableManager_.ToggleBattleStatisticWindow();
	    }
		
		public override void Dispose()
		{
		}
	}
}
