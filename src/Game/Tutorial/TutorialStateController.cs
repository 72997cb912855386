/*
 * Persists tutorial progress in a DataSaver record. The record holds the first-upgrade stage and,
 * for the aid, grenade and change-weapon hints, how many times each was shown and its cap. Init
 * must run before any getter, since they all read _data, and every setter saves at once.
 */
using UnityEngine;
using SolleTo.Utils;
using ContentMap = Content.ContentMap;

namespace Game.Tutorial
{
	[System.Serializable]
	public class TutorialStateData
	{
		public enum FirstUpgradeState
		{
			None,
			UpgradeComplete,
			TutorialComplete
		}
		public FirstUpgradeState firstUpgradeState;
		public int maxCountShowUseAid;
		public int currentCountShowUseAid;
		public int maxCountShowUseGrenade;
		public int currentCountShowUseGrenade;
		public int maxCountShowChangeWeapon;
		public int currentCountShowChangeWeapon;
	}
	
	public sealed class TutorialStateController
	{
		public TutorialStateData _data;

		private readonly string _saveFileName = "TutorialStateData";
		
		public void Init()
		{
			_data = DataSaver.Load<TutorialStateData>(_saveFileName);
			if (_data == null)
			{
				// Caps come from game constants and are raised to at least 1, so a constant of 0
				// still allows one hint.
				_data = new TutorialStateData()
				{
					maxCountShowChangeWeapon = Mathf.Max(1, ContentMap.GameConstants.TUTORIAL_CHANGE_WEAPON),
					maxCountShowUseAid = Mathf.Max(1, ContentMap.GameConstants.TUTORIAL_USING_AID_COUNT),
					maxCountShowUseGrenade = Mathf.Max(1, ContentMap.GameConstants.TUTORIAL_USING_GRENADE_COUNT),
					
				};
				Save();
			}
			else if (_data.maxCountShowChangeWeapon == 0)
			{
				// A loaded record whose change-weapon cap is 0 gets it filled in here. The change
				// is written only when a later Save runs.
				_data.maxCountShowChangeWeapon = Mathf.Max(1, ContentMap.GameConstants.TUTORIAL_CHANGE_WEAPON);
			}
		}

		private void Save()
		{
			DataSaver.Save(_data, _saveFileName);
		}

		public TutorialStateData.FirstUpgradeState GetFirstUpgradeState()
		{
			return _data.firstUpgradeState;
		}

		public void SetFirstUpgradeState(TutorialStateData.FirstUpgradeState state)
		{
			_data.firstUpgradeState = state;
			Save();
		}

		public void IncShowUseAid()
		{
			_data.currentCountShowUseAid++;
			Save();
		}

		public bool IsCompleteShowUseAid()
		{
			// Strictly greater: with a cap of 1, the aid hint becomes complete after the second
			// increment, not the first.
			return _data.currentCountShowUseAid > _data.maxCountShowUseAid;
		}

		public void IncShowUseGrenade()
		{
			_data.currentCountShowUseGrenade++;
			Save();
		}

		/// <summary>
		/// With a cap of 1, the grenade hint is complete after one increment; the change-weapon
		/// check below works the same way.
		/// </summary>
		public bool IsCompleteShowUseGrenade => _data.currentCountShowUseGrenade >= _data.maxCountShowUseGrenade;

		public void IncShowChangeWeapon()
		{
			_data.currentCountShowChangeWeapon++;
			Save();
		}

		public bool IsCompleteShowChangeWeapon => _data.currentCountShowChangeWeapon >= _data.maxCountShowChangeWeapon;
	}
}
