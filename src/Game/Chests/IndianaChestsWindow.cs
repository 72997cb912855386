/*
 * Window for the base chests plus the ads and assassins chests. The constructor gets the ad
 * manager and IndianaChestsManager, sets the localized labels, binds the two buttons and fills the
 * chest names, so that manager's chests must already exist. While the window is visible, a
 * repeating timer refreshes the ads section each tick from ad availability and cooldown; hiding
 * the window stops it. SetSlotsModels switches both extra chest models on or off along with the
 * base slots. It also moves their views into their holders and refreshes their cameras.
 * UpdateAssassinsChest shows either the take button or kill progress, depending on the configured
 * threshold.
 */
using SolleTo.Infrastructure;
using SolleTo.Utils;
using EvriNex.Chests;
using Game.Chests;
using UnityEngine;
using CraftyMultiplayerEngine;

namespace Game.Chests
{
	public class IndianaChestsWindow : ChestsWindow
	{
		#region Variables

		private AdsManager            adsManager_;
		private IndianaChestsManager  indianaChestsManager_;
		/// <summary>
		/// Exists only while the window is visible; HandleViewChanged creates and drops it.
		/// </summary>
		private UnityTimer            adsTimer_;

		#endregion

		#region Init
		public IndianaChestsWindow()
		{
            SingletonManager.Get(out adsManager_);
            SingletonManager.Get(out indianaChestsManager_);

            chestsHierarchy.adsOpenLabel.text = Localisations.Get(Loc.Key.UI_Open);
			chestsHierarchy.assassinsOpenLabel.text = Localisations.Get(Loc.Key.UI_Open);
			chestsHierarchy.assassinsKillsLabel.text = Localisations.Get(Loc.Key.UI_AssassinsChest_Kills);
			chestsHierarchy.adsNotAvailableLabel.text = Localisations.Get(Loc.Key.UI_Ads_Video_Not_Available);
			chestsHierarchy.adsAvailableInLabel.text = Localisations.Get(Loc.Key.UI_Ads_Video_Available_In);

			// The ad button only tries to show an ad; the chest opens later, when
			// IndianaChestsManager receives AdsWached.
			chestsHierarchy.adsButton.Up(adsManager_.TryShowAd, ButtonSetGroup.InWindow);
			chestsHierarchy.assassinsButton.Up(indianaChestsManager_.AssassinsChestClick, ButtonSetGroup.InWindow);
			
			ViewChanged += HandleViewChanged;

			FillStaticChests ();
		}

		/// <summary>
		/// On show, any old timer is replaced, and HandleAdsTimer runs at once so the ads section
		/// is correct before the first tick. On hide, the timer is stopped and dropped.
		/// </summary>
		private void HandleViewChanged(object sender, BoolEventArguments e) 
		{
			if (Visible) 
			{
				if (adsTimer_ != null) 
				{
					adsTimer_.Stop();
					adsTimer_.Completeted -= HandleAdsTimer;
				}
				adsTimer_        = new UnityTimer (1, false, true);
				adsTimer_.repeat = true;
				adsTimer_.Completeted += HandleAdsTimer;
				adsTimer_.Start();
				HandleAdsTimer();
			} 
			else
			{
				adsTimer_.Stop();
				adsTimer_.Completeted -= HandleAdsTimer;
				adsTimer_ = null;
			}
		}

		/// <summary>
		/// Example with threshold 10: 4 kills shows "4/10", the slider at 0.4 and the idle
		/// animation. At 10 or more kills the take widget shows with the impatience animation.
		/// Clamp01 keeps the slider within 0 to 1.
		/// </summary>
		public void UpdateAssassinsChest()
		{
			if (indianaChestsManager_.AssassinChestKills >= MultiplayerContentMap.PvpSettings.assassinChestKills) {
				chestsHierarchy.assassinsTakeWidget.gameObject.SetActive (true);
				chestsHierarchy.assassinsKillsWidget.gameObject.SetActive (false);

				ChestsManager.PlayChestAnimation (indianaChestsManager_.AssassinsChest, "chest_impatience");
			} else {
				chestsHierarchy.assassinsTakeWidget.gameObject.SetActive (false);
				chestsHierarchy.assassinsKillsWidget.gameObject.SetActive (true);
				chestsHierarchy.assassinsKillsCountLabel.text = string.Format("{0}/{1}", indianaChestsManager_.AssassinChestKills, MultiplayerContentMap.PvpSettings.assassinChestKills);
				chestsHierarchy.assassinsKillsSlider.value = Mathf.Clamp01((float)indianaChestsManager_.AssassinChestKills / (float)MultiplayerContentMap.PvpSettings.assassinChestKills);

				ChestsManager.PlayChestAnimation (indianaChestsManager_.AssassinsChest, "chest_idle");
			}
		}

		#endregion

		#region ChestsWindow implementation

		public override void SetChestVisible(bool visible) 
		{
			base.SetChestVisible (visible);
			// Cameras are switched only when the window is visible after the base call.
			if (Visible) {
				indianaChestsManager_.AssassinsChest.view.hierarchy.chestCamera.gameObject.SetActive (visible);	
				indianaChestsManager_.AdsChest.view.hierarchy.chestCamera.gameObject.SetActive (visible);
			}
		}

		public override void SetSlotsModels (bool isActive)
		{
			// Nothing changes, including the base slots, unless showChests_ is set.
			if (!showChests_)
			{
				return;
			}

			base.SetSlotsModels (isActive);

			if (indianaChestsManager_.AdsChest.modelInstance != null)
			{
				indianaChestsManager_.AdsChest.modelInstance.gameObject.SetActive (isActive);
			}
			if (indianaChestsManager_.AssassinsChest.modelInstance != null)
			{
				indianaChestsManager_.AssassinsChest.modelInstance.gameObject.SetActive (isActive);
			}

			// On activation, each section's state is refreshed before its view is moved into its
			// model holder.
			if (isActive) {
				UpdateAssassinsChest();
				indianaChestsManager_.AssassinsChest.view.SetParent(chestsHierarchy.assassinsModelHolder.transform, true, true);

				UpdateRewardChests();
				indianaChestsManager_.AdsChest.view.SetParent (chestsHierarchy.adsModelHolder.transform, true, true);
			}

			// Both views are updated on activation and on deactivation alike.
			UpdateChestView(indianaChestsManager_.AssassinsChest.view, isActive);
			UpdateChestView(indianaChestsManager_.AdsChest.view, isActive);
		}

		private void UpdateChestView(ChestView view, bool isActive)
		{
			// A missing view or hierarchy is logged and skipped, not thrown.
			if (view == null || view.hierarchy == null) {
				Log.Error ("Unable to update chest view!");
				return;
			}
			view.hierarchy.chestCamera.gameObject.SetActive(isActive);
			view.Update ();
		}
		#endregion

		#region Private
		/// <summary>
		/// Three states. While the cooldown runs, the time widget shows the time left. After the
		/// cooldown, the button is enabled with the impatience animation if an ad is available.
		/// Otherwise the button is disabled and the not-available label shows.
		/// </summary>
		private void HandleAdsTimer()
		{
			if (adsManager_.IsAvailableByTime ())
			{
				chestsHierarchy.adsTimeWidget.gameObject.SetActive (false);
				if (adsManager_.IsAdAvailable ()) 
				{
					chestsHierarchy.adsButton.enabled = true;
					chestsHierarchy.adsTakeWidget.gameObject.SetActive (true);
					chestsHierarchy.adsNotAvailableLabel.gameObject.SetActive (false);
					ChestsManager.PlayChestAnimation (indianaChestsManager_.AdsChest, "chest_impatience");
				} 
				else 
				{
					chestsHierarchy.adsButton.enabled = false;
					chestsHierarchy.adsTakeWidget.gameObject.SetActive (false);
					chestsHierarchy.adsNotAvailableLabel.gameObject.SetActive (true);
					ChestsManager.PlayChestAnimation (indianaChestsManager_.AdsChest, "chest_idle");
				}
			} 
			else
			{
				chestsHierarchy.adsButton.enabled = false;
				chestsHierarchy.adsTakeWidget.gameObject.SetActive (false);
				chestsHierarchy.adsTimeWidget.gameObject.SetActive (true);
				chestsHierarchy.adsNotAvailableLabel.gameObject.SetActive (false);
				chestsHierarchy.adsTimeCountLabel.text = adsManager_.GetTimeLeft ().ToTimerCounter ();
				ChestsManager.PlayChestAnimation (indianaChestsManager_.AdsChest, "chest_idle");
			}
		}

		public void FillStaticChests()
		{
			// itemName stays unset for a chest whose artikul failed the lookup or type check in
			// IndianaChestsManager.
			chestsHierarchy.adsLabel.text          = indianaChestsManager_.AdsChest.itemName;
			chestsHierarchy.assassinsLabel.text    = indianaChestsManager_.AssassinsChest.itemName;
		}
		#endregion
	}
}
