/*
 * Builds and refreshes the team-fight statistics table. Init instantiates the window prefab, hides
 * the row template, localizes the header labels and wires the close button to the window's toggle.
 * SetTeamStats fills the two team kill totals and crowns, and puts the local player's team on the
 * blue side. UpdateTable empties both grids, splits the player models by team, sorts each list,
 * and clones the hidden template once per player, marking the top scorer across both teams. Init
 * must run first, because the other methods all read the _hierarchy it creates.
 */
using System.Linq;
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using UnityEngine;

namespace Game.Gui
{
	public sealed class UIFightStatTeamFightProcess : IUIFightStatProcess
	{
		/// <summary>
		/// Set by Init; every other method dereferences it without a null check.
		/// </summary>
		private UIFightStatWindowHierarchyTeamFight _hierarchy;

		//Font size
		private int _fontSize;
		/// <summary>
		/// Font size for the local player's row, 20% above the template size, truncated by the
		/// cast: 30 gives 36, and 17 gives 20.4, which becomes 20.
		/// </summary>
		private int _fontSizeMe;

		#region Implementation of IUIFightStatProcess

		public override void Init(UIFightStatWindow window)
		{
			base.Init(window);
			_hierarchy = prefabsManager.InstantiateNGUIIn<UIFightStatWindowHierarchyTeamFight>("UIFightStatWindow", nguiManager.UiRoot.gameObject);

			// The template is only a source for cloning in UpdateTable, so it is hidden and never
			// shows as a row itself; each clone is switched on explicitly after it is filled.
			_hierarchy.templateItem.gameObject.SetActive(false);

			// Read once, before any row exists, so changes made to clones later cannot shift the
			// base size.
			_fontSize = _hierarchy.templateItem.nick.fontSize;
			_fontSizeMe = (int)(_fontSize * 1.2f);

			_hierarchy.closeButton.GetComponentInChildren<UILabel>().text = UtilsLocalization.Localize("ui.word.ok");

			_hierarchy.blueTitle.text = UtilsLocalization.Localize("UI_Your_Team");
			_hierarchy.blueTotalLabel.text = UtilsLocalization.Localize("ui.fight_stat.total_kills");
			_hierarchy.blueHeaderName.text = UtilsLocalization.Localize("UI_Battle_Table_Name");
			_hierarchy.blueHeaderKills.text = UtilsLocalization.Localize("UI_Battle_Table_Frags");
			_hierarchy.blueHeaderAssists.text = UtilsLocalization.Localize("ui.fight_stat.assists");
			_hierarchy.blueHeaderScores.text = UtilsLocalization.Localize("UI_Battle_Table_Score");

			_hierarchy.redTitle.text = UtilsLocalization.Localize("UI_Enemy_Team");
			_hierarchy.redTotalLabel.text = UtilsLocalization.Localize("ui.fight_stat.total_kills");
			_hierarchy.redHeaderName.text = UtilsLocalization.Localize("UI_Battle_Table_Name");
			_hierarchy.redHeaderKills.text = UtilsLocalization.Localize("UI_Battle_Table_Frags");
			_hierarchy.redHeaderAssists.text = UtilsLocalization.Localize("ui.fight_stat.assists");
			_hierarchy.redHeaderScores.text = UtilsLocalization.Localize("UI_Battle_Table_Score");

			// Hands the instantiated root to Hierarchy.
			Hierarchy = _hierarchy.transform;

			ButtonSet.Up(_hierarchy.closeButton, window.ToggleWindow);
		}

		/// <summary>
		/// Reads only the first two entries, and only the flag of entry 0 decides the sides: if
		/// entry 0 is the local player's team it goes blue and entry 1 goes red; otherwise entry 1
		/// goes blue and entry 0 red.
		/// </summary>
		public override void SetTeamStats(TeamStats[] teamStats)
		{
			var blue = !teamStats[0].isMyPlayerTeam ? teamStats[1] : teamStats[0];
			var red = teamStats[0].isMyPlayerTeam ? teamStats[1] : teamStats[0];

			_hierarchy.blueTotalValue.text = blue.kills.ToString();
			// The crown goes only to a strictly higher kill count, so on a 5 to 5 tie neither
			// crown shows.
			_hierarchy.blueCrown.gameObject.SetActive(blue.kills > red.kills);

			_hierarchy.redTotalValue.text = red.kills.ToString();
			_hierarchy.redCrown.gameObject.SetActive(red.kills > blue.kills);
		}

		/// <summary>
		/// Rebuilds both grids from playersHolder.models on every call; old rows are destroyed
		/// first so repeated calls do not stack rows.
		/// </summary>
		public override void UpdateTable()
		{
			ClearGrid(_hierarchy.blueGrid);
			ClearGrid(_hierarchy.redGrid);

			// Snapshot of the model values, so the team filters and sorts work on a separate list.
			var data = new System.Collections.Generic.List<EvriNex.Models.PlayerStatsModel>(playersHolder.models.Values);
			var blueTeam = data.Where(player => player.InMyPlayerTeam == true).ToList();
			var redTeam = data.Where(player => !player.InMyPlayerTeam).ToList();

			// Sort
			blueTeam.Sort(Sort);
			redTeam.Sort(Sort);

			// Find person with most scores
			var maxScoreSq = 0;
			// Starting from 0 means only a strictly positive score can win, and a tie keeps the
			// first player found in iteration order.
			var maxScoreSqPersId = string.Empty;
			foreach (var stats in data)
			{
				if (stats.ScoresCurrent > maxScoreSq)
				{
					maxScoreSq = stats.ScoresCurrent;
					maxScoreSqPersId = stats.persId;
				}
			}
			for (var i = 0; i < blueTeam.Count; i++)
			{
				var go = NGUITools.AddChild(_hierarchy.blueGrid.gameObject, _hierarchy.templateItem.gameObject);
				// Two-digit row names, for example "07" when i is 7.
				go.name = string.Format("{0:00}", i);
				var hier = go.GetComponent<UIFightStatItemHierarchy>();

				var val = blueTeam[i];

				hier.nick.text = val.nickname;
				hier.kills.text = val.KillFragsCount.ToString();
				hier.scores.text = val.ScoresCurrent.ToString();
				hier.assists.text = val.AssistsCurrent.ToString();
				var isMe = val.IsMyPlayer;
				// Alternating background: rows 0, 2 and 4 show the back sprite, and rows 1 and 3
				// do not.
				hier.back.gameObject.SetActive((i % 2) == 0);
				hier.me.gameObject.SetActive(isMe);
				hier.best.gameObject.SetActive(val.persId.Equals(maxScoreSqPersId));

				// colors[0] is for other players and colors[1] for the local player, so the
				// template's colors array needs at least two entries.
				hier.nick.color = !isMe ? hier.colors[0] : hier.colors[1];
				hier.kills.color = !isMe ? hier.colors[0] : hier.colors[1];
				hier.assists.color = !isMe ? hier.colors[0] : hier.colors[1];
				hier.scores.color = !isMe ? hier.colors[0] : hier.colors[1];

				// Uses the sizes captured in Init instead of reading the clone's current size.
				hier.nick.fontSize = !isMe ? _fontSize : _fontSizeMe;
				hier.kills.fontSize = !isMe ? _fontSize : _fontSizeMe;
				hier.assists.fontSize = !isMe ? _fontSize : _fontSizeMe;
				hier.scores.fontSize = !isMe ? _fontSize : _fontSizeMe;

				NGUITools.SetActive(go, true);
			}
			for (var i = 0; i < redTeam.Count; i++)
			{
				var go = NGUITools.AddChild(_hierarchy.redGrid.gameObject, _hierarchy.templateItem.gameObject);
				go.name = string.Format("{0:00}", i);
				var hier = go.GetComponent<UIFightStatItemHierarchy>();

				var val = redTeam[i];

				hier.nick.text = val.nickname;
				hier.kills.text = val.KillFragsCount.ToString();
				hier.scores.text = val.ScoresCurrent.ToString();
				hier.assists.text = val.AssistsCurrent.ToString();
				hier.back.gameObject.SetActive((i % 2) == 0);
				// Enemy rows never carry the local-player marker, and they keep the template's
				// colors and font size.
				hier.me.gameObject.SetActive(false);
				hier.best.gameObject.SetActive(val.persId.Equals(maxScoreSqPersId));

				NGUITools.SetActive(go, true);
			}

			// Both grids are enabled on the next update, after every clone has been added.
			UnityEvent.OnNextUpdate( () =>
			{
				_hierarchy.blueGrid.enabled = true;
				_hierarchy.redGrid.enabled = true;
			});
		}

		/// <summary>
		/// Each child is unparented before Destroy because Destroy takes effect later in the frame;
		/// without the detach, childCount would not drop and the loop would never end.
		/// </summary>
		private void ClearGrid(UIGrid grid)
		{
			while (grid.transform.childCount > 0)
			{
				var ch = grid.transform.GetChild(0);
				ch.parent = null;
				UnityEngine.Object.Destroy(ch.gameObject);
			}
		}

		/// <summary>
		/// Orders by place ascending, then falls back to SortyByScores for equal places.
		/// </summary>
		private int Sort(EvriNex.Models.PlayerStatsModel first, EvriNex.Models.PlayerStatsModel second)
		{
			var res = first.place.CompareTo(second.place);
			return (res != 0) ? res : SortyByScores(first, second);
		}

		/// <summary>
		/// Sorts by score descending, then kills descending, then persId ascending as the final
		/// tie-break. For example, two players on 300 points with 4 and 6 kills put the 6-kill
		/// player first.
		/// </summary>
		private int SortyByScores(EvriNex.Models.PlayerStatsModel first, EvriNex.Models.PlayerStatsModel second)
		{
			var res = second.ScoresCurrent.CompareTo(first.ScoresCurrent);
			if (res == 0)
			{
				res = second.KillFragsCount.CompareTo(first.KillFragsCount);
				return (res != 0) ? res : first.persId.CompareTo(second.persId);
			}
			return res;
		}

		#endregion Implementation of IUIFightStatProcess
	}
}
