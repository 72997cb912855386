/*
 * Reads and writes the local player's nickname on the MyPlayerManager model, so it works only
 * after OnDataLoaded caches that manager. Opening the window first fills an empty nickname from
 * content; SetNickname stores the name and raises OnNicknameChanged.
 */
using System;
using EvriNex.Content;
using EvriNex.Player;
using Extensions;
using UnityEngine;

namespace EvriNex.Managers
{
	public class PlayerNicknameManager : PermanentSingleton
	{
		private MyPlayerManager myPlayerManager_;
		private IStatisticsDataManager statisticsDataManager_;
		
		public string Nickname 
		{ 
			get => myPlayerManager_.model.nickname;
			private set => myPlayerManager_.model.nickname = value;
		}
		public event Action OnNicknameChanged;

		public string GetRandomNickname()
		{
			// Integer Random.Range excludes its upper bound, so with three entries this yields 1,
			// 2 or 3; a missing key falls back to the default name.
			var selectedNicknameIndex = UnityEngine.Random.Range(1,Content.GameEngineContentMap.Nicknames.Count + 1);
			NicknamesEntries nicknamesEntries;
			if (Content.GameEngineContentMap.Nicknames.TryGetValue(selectedNicknameIndex,out nicknamesEntries))
			{
				return nicknamesEntries.nickname; 
			}

			return "Default Nickname";
		}

		public override void OnDataLoaded()
		{
			SingletonManager.Get<IStatisticsDataManager>(out statisticsDataManager_);
			SingletonManager.Get<MyPlayerManager>(out myPlayerManager_);
		}

		public void OpenNicknameWindow(SelectorType windowType, System.Action callback = null)
		{
			if (string.IsNullOrEmpty(Nickname))
			{
				Nickname = GetRandomNickname();
			}

			GameEngineDataBroadcaster gameEngineDataBroadcaster = SingletonManager.Get<GameEngineDataBroadcaster>();
			gameEngineDataBroadcaster.ReportNicknameWindowRequired(windowType,callback);
		}

		public void SetNickname(string nickName)
		{
			Nickname = nickName;
			// An empty name is still stored and still raises the event, but is not reported to
			// statistics.
			if (!string.IsNullOrEmpty(nickName))
			{
				statisticsDataManager_.NicknameSelected();
			}
			OnNicknameChanged.SafeInvoke();
		}
	}
}
