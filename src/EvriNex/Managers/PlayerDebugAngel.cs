/*
 * Debug helper: once logic loads, F11 spawns a dummy copy of the local player and F10 acts on all
 * spawned dummies.
 */
using System.Collections.Generic;
using SolleTo.Utils;
using EvriNex.Models;
using EvriNex.Player;
using UnityEngine;

namespace EvriNex.Managers
{
	public class PlayerDebugAngel : Singleton
	{
		private List<Life> lifestock_;

		public override void OnLogicLoaded()
		{
			lifestock_ = new List<Life>();

			var buttons = SingletonManager.Get<DebugButtonsManager>();
			buttons.Add("CreateLife", KeyCode.F11, CreateLife, false);
			buttons.Add("KillLife", KeyCode.F10, KillLife, false);
		}

		private void CreateLife()
		{
			Life life = new Life();
			lifestock_.Add(life);
		}

		
		private void KillLife()
		{
			foreach (var life in lifestock_)
			{
				// Sets each dummy's health to zero and then at once to 5000, in that order.
				life.model.HealthCurrent = 0;
				life.model.HealthCurrent = 5000;			
			}
		}

		private class Life
		{
			public PlayerStatsModel model;

			public Life()
			{
				// Clones the local player's stats as a dummy at 100 health and builds a playmate
				// entity from it, so MyPlayerManager must already hold a model.
				MyPlayerManager playerManager;
				SingletonManager.Get(out playerManager);
				model = PlayerStatsModel.Clone(playerManager.model);
				model.IsDummy = true;
				model.HealthCurrent = 100;
				PlaymateEntity entity = new PlaymateEntity(model);
				entity.Transform.localScale = Vector3.one;
				model.action = 1;

			}
		}
	}
}
