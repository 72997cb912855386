/*
 * Game-wide singleton that connects server and UI events to the game's windows and sounds. It
 * updates the experience widgets from sync responses, plays press and release sounds for the UI
 * cursor, marks non-release builds in the version report, and loads prompt and window graphics
 * when loading is manual. It also holds pending level-up data stored by AddLevelUpData and
 * AddWearLevelUpData. HideSplash waits a few frames, then hides the splash, queues TryLevelUp to
 * play those notices and raises SplashHided.
 */
using System;
using Extensions;
using SolleTo;
using SolleTo.Content;
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Splashes;
using CraftyNetworkEngine;
using RemoteData.Lua;
using SolleTo.Sounds;
using EvriNex.Infrastructure;

namespace Game
{
	public class IndianaGameBindings : Singleton
	{
		public override bool AllowReinitialization => true;

		public event Action SplashHided;

		private IConnectionOnline connectionOnline_;

		public override void Dispose()
		{
			if (connectionOnline_ != null)
				connectionOnline_.SyncPlayerResponseRecieved -= HandleSyncPlayerResponseRecieved;
		}

		public void HideSplash()
		{
			UnityEvent unityEvent;
			SingletonManager.Get(out unityEvent);
			// The Update handler counts down from 5 and hides the splash on its fifth call (skip
			// goes 4, 3, 2, 1, 0). The action captures itself so that it can unsubscribe before
			// hiding.
			int skip = 5;
			Action action = null;
			action = () =>
			{
				skip--;
				if (skip <= 0)
				{
					unityEvent.Unsubscribe(UnityEventType.Update, action);
					HideSplashAndLevelUp();
				}
			};
			unityEvent.Subscribe(UnityEventType.Update, action);
		}

		private void HideSplashAndLevelUp()
		{
			SingletonManager.Get<SplashScreenLogic>().HideSplashScreen();
			QueueManager queueManager;
			SingletonManager.Get(out queueManager);
			queueManager.AddTask(TryLevelUp);
			SplashHided.SafeInvoke();
		}

		public override void Init()
		{
			// When no connection is found, no sync handler is added. Dispose removes the handler
			// only when connectionOnline_ is non-null.
			if (SingletonManager.TryGet(out connectionOnline_))
			{
				connectionOnline_.SyncPlayerResponseRecieved += HandleSyncPlayerResponseRecieved;
			}

			// Each cursor handler is removed before it is added, so a repeated Init still leaves
			// only one subscription.
			UICursor.Seted -= HandleUiCursorSeted;
			UICursor.Seted += HandleUiCursorSeted;
			UICursor.Cleared -= HandleUiCursorCleared;
			UICursor.Cleared += HandleUiCursorCleared;
		}

		public override void OnDataLoaded()
		{
			if(!CompileConstants.CONTENT_IS_RELEASE)
			{
				VersionReport versionReport;
				ContentManager cManager;
				// The content manager is fetched only to require that it exists before the test
				// label is set.
				if (SingletonManager.TryGet(out versionReport) &&
				    SingletonManager.TryGet(out cManager))
				{
					versionReport.SetTestStatus("TEST + CPP LIBRARY");
				}
			}
		}

		private void HandleUiCursorCleared()
		{
			SoundProvider.PlaySingleSound2D(GameEngineContentMap.Sounds.L3_MAIN_UI_BUTTON_RELEASE);
		}

		private void HandleUiCursorSeted()
		{
			SoundProvider.PlaySingleSound2D(GameEngineContentMap.Sounds.L3_MAIN_UI_BUTTON_PRESS);
		}

		public void LoadAllGraphics()
		{
			// When loading is not manual, this method loads nothing.
			if(DataStorage.manualLoadOnly)
			{
				PromptsManager promptsManager;

				if (SingletonManager.TryGet(out promptsManager))
				{
					promptsManager.view.LoadModel();
				}
				
				Gui.WindowsHolderIndiana windowsHolder;
				if (SingletonManager.TryGet(out windowsHolder))
				{
					windowsHolder.LoadAllHudsAndWindows();
				}
			}
		}

		/// <summary>
		/// Stores the latest main level-up, and a later call overwrites one that has not played
		/// yet. Assigning to the private event replaces any earlier callback instead of adding to
		/// it.
		/// </summary>
		public void AddLevelUpData(int exp, int oldLevel, int newLevel, LevelupMessage lvl, Action<int, int, int, LevelupMessage> DoLevelup)
		{
			exp_ = exp;
			oldLvl_ = oldLevel;
			newLvl_ = newLevel;
			levelupMessage_ = lvl;
			doLevelup_ = DoLevelup;
		}

		public void AddWearLevelUpData(int exp, int oldLevel, int newLevel, WearLevelupMessage lvl, Action<int, int, int, WearLevelupMessage> DoLevelup)
		{
			wearExp_ = exp;
			wearOldLvl_ = oldLevel;
			wearNewLvl_ = newLevel;
			wearLevelupMessage_ = lvl;
			doWearLevelup_ = DoLevelup;
		}

		private int exp_;
		private int oldLvl_;
		private int newLvl_;
		private LevelupMessage levelupMessage_;
		private event Action<int, int, int, LevelupMessage> doLevelup_;

		private int wearExp_;
		private int wearOldLvl_;
		private int wearNewLvl_;
		private WearLevelupMessage wearLevelupMessage_;
		private event Action<int, int, int, WearLevelupMessage> doWearLevelup_;

		/// <summary>
		/// Only the first entry of each experience array is shown. A missing sync, player or
		/// window, or an empty array, leaves the widgets as they were.
		/// </summary>
		private void HandleSyncPlayerResponseRecieved(RemoteMessageEventArgs args)
		{
			SyncMessage sync = args.remoteMessage as SyncMessage;
			if (sync == null || sync.player == null)
				return;
			Gui.PlayerWindowsHolderIndiana window = SingletonManager.Get<Gui.PlayerWindowsHolderIndiana>();
			if (window == null)
				return;
			if (sync.player.expLevel != null && sync.player.expLevel.Length > 0)
			{
				var lvl = sync.player.expLevel[0];
				Log.Temp($"Handle SyncPlayerResponse exp:{lvl.exp} level:{lvl.level}");
				window.UpdateExperienceWidget(lvl.exp, lvl.level);
			}

			if (sync.player.wearExpLevel != null && sync.player.wearExpLevel.Length > 0)
			{
				var lvl = sync.player.wearExpLevel[0];
				window.UpdateWearExperienceWidget(lvl.exp, lvl.level);
			}
		}

		private void TryLevelUp()
		{
			// Each notice runs only when both its callback and message are set. The stored message
			// is cleared when played, so each level-up plays only once.
			if (doLevelup_ != null && levelupMessage_ != null)
			{
				var message = levelupMessage_;
				levelupMessage_ = null;
				doLevelup_(exp_, oldLvl_, newLvl_, message);
			}
			if (doWearLevelup_ != null && wearLevelupMessage_ != null)
			{
				var wearMessage = wearLevelupMessage_;
				wearLevelupMessage_ = null;
				doWearLevelup_(wearExp_, wearOldLvl_, wearNewLvl_, wearMessage);
			}
		}
	}
}
