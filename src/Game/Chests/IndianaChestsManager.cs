/*
 * Adds two reward chests to the online chest manager: one opened after an ad is watched, and one
 * unlocked by an assassin kill count. On data load it builds both RewardChest entries from artikul
 * content, starts loading their models and creates an IndianaChestsWindow. The chests must exist
 * first, because the window's constructor reads their names and binds to this manager. The kill
 * count lives in DataStorage. Player sync updates it and opening the chest resets it to zero. The
 * count drives the assassins chest notification and the window's progress display.
 */
using System;
using Content;
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Chests;
using EvriNex.Content;
using Game.Chests;
using Game.Gui;
using SolleTo.Utils;
using CraftyMultiplayerEngine;

namespace Game.Chests
{
	public class IndianaChestsManager : ChestsManagerOnline
	{
		private NotificationsManager notificationsManager_;
		private ArtikulsEntries      adsArtikul_;
		private ArtikulsEntries      assassinsArtikul_;

		public IndianaChestsManager ()
		{
		}

		public RewardChest AdsChest {
			get;
			private set;
		}


		public int AssassinChestKills 
		{
			// Backed by DataStorage, not by a field of this object.
			get { return DataStorage.assassinsKillsCount; }
			protected set { DataStorage.assassinsKillsCount = value; }
		}


		public RewardChest AssassinsChest {
			get;
			private set;
		}

		#region Singleton
		public override void Init ()
		{
			base.Init ();

			SingletonManager.Get(out notificationsManager_);

            AdsManager adsManager;
            SingletonManager.Get(out adsManager);
            // A watched ad immediately opens the ads chest window through HandleAdsWached.
            adsManager.AdsWached += HandleAdsWached;
        }

		/// <summary>
		/// Below the configured kill threshold this only shows a description. Otherwise it sends
		/// the open request and resets kills to zero locally before the window reads them. It then
		/// hides the chest list, opens the assassins chest window and cancels the notification.
		/// </summary>
		public void AssassinsChestClick()
		{
			if (AssassinChestKills < MultiplayerContentMap.PvpSettings.assassinChestKills)
			{
				MessageBroadcaster.ReportInfo(Localisations.Get(Loc.Key.UI_AssassinsChest_Description));
			}
			else
			{
				SendOpenAssassinsChest ();
				AssassinChestKills = 0;
				// The cast relies on chestsWindow being the IndianaChestsWindow created in
				// OnDataLoaded.
				var window = (IndianaChestsWindow)chestsWindow;
				window.UpdateAssassinsChest ();
				chestsWindow.HideChests ();
				chestOpener.selectedChestWindow.OpenWindow (AssassinsChest);
				notificationsManager_.CancelAssassinsChestNotification();
			}
		}

		public override void Dispose ()
		{
			base.Dispose ();
			// Both chests are created in OnDataLoaded; only their loaded model instances are
			// destroyed here.
			if (AdsChest.modelInstance != null)
				UnityEngine.Object.Destroy (AdsChest.modelInstance);
			if (AssassinsChest.modelInstance != null)
				UnityEngine.Object.Destroy (AssassinsChest.modelInstance);
		}

		public void LoadChests ()
		{
			// Model ids come from the artikuls that the Init*Chest methods fill. Once each model
			// is loaded, SetChestModel attaches it to its chest.
			getSetFileManager.GetModel (out AdsChest.fileHolder, adsArtikul_.model_id, delegate {
				ChestsManager.SetChestModel (AdsChest);
			});
			getSetFileManager.GetModel (out AssassinsChest.fileHolder, assassinsArtikul_.model_id, delegate {
				ChestsManager.SetChestModel (AssassinsChest);
			});
		}

		public override void OnDataLoaded ()
		{
			base.OnDataLoaded ();
			// Order matters: the chests and their artikuls must exist before LoadChests reads
			// model ids and before the window constructor reads item names.
			InitAssasinChest ();
			InitAdsChest ();
			LoadChests ();

			chestsWindow = new IndianaChestsWindow ();
		}

		public void OpenAdsChest()
		{
            chestsWindow.HideChests ();
			chestOpener.selectedChestWindow.OpenWindow (AdsChest);
		}

		#endregion

		#region ChestsManagerOnline implementation

		protected override void HandlePlayerSync (RemoteData.Lua.PlayerSyncMessage message)
		{
			if (message.assassinChest != null && message.assassinChest.Length > 0) {
				// Only the first entry is read. A missing or empty array leaves the stored kill
				// count unchanged.
				AssassinChestKills = message.assassinChest [0].kills;
			}

			var window = (IndianaChestsWindow)chestsWindow;
			window.UpdateAssassinsChest ();

			// Each sync sets or cancels the notification to match the current kill count.
			if (IsAssassinsChestReady ()) {
				notificationsManager_.SetAssassinsChestNotification ();
			} else {
				notificationsManager_.CancelAssassinsChestNotification ();
			}
		}

		protected override bool UpdateExtraChests ()
		{
			return IsAssassinsChestReady ();
		}

		private bool IsAssassinsChestReady()
		{
			return AssassinChestKills >= MultiplayerContentMap.PvpSettings.assassinChestKills;	
		}

		#endregion

		//Private
		private void InitAdsChest()
		{
			AdsChest = new RewardChest ();
			AdsChest.artikulId = ContentMap.GameConstants.ADS_CHEST_ARTIKUL_ID;
			AdsChest.state = RewardChestState.Taking;
			AdsChest.type = RewardChestType.Ads;
			// The name, icon and artikul are filled only when the lookup succeeds and type_id is
			// 5. Otherwise the chest keeps only its id, state and type.
			if (GameEngineContentMap.Artikuls.TryGetValue (AdsChest.artikulId, out adsArtikul_) && adsArtikul_.type_id == 5)
			{
				AdsChest.artikul = adsArtikul_;
				AdsChest.itemName = adsArtikul_.title;
				AdsChest.iconPath = adsArtikul_.GetFullLargeIconPath ();
			}
		}

		private void InitAssasinChest()
		{
			AssassinsChest = new RewardChest ();
			AssassinsChest.artikulId = ContentMap.GameConstants.ASSASSINS_CHEST_ARTIKUL_ID;
			AssassinsChest.state = RewardChestState.Taking;
			AssassinsChest.type = RewardChestType.Assassins;
			// Same rule as the ads chest: the fields are filled only for a found artikul with
			// type_id 5.
			if (GameEngineContentMap.Artikuls.TryGetValue (AssassinsChest.artikulId, out assassinsArtikul_) && assassinsArtikul_.type_id == 5)
			{
				AssassinsChest.artikul = assassinsArtikul_;
				AssassinsChest.itemName = assassinsArtikul_.title;
				AssassinsChest.iconPath = assassinsArtikul_.GetFullLargeIconPath ();
			}
		}

		private void HandleAdsWached() 
		{
			OpenAdsChest ();
		}
	}
}
