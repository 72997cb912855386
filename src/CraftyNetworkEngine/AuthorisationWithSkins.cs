/*
 * Runs the PvP entry flow behind a splash screen and shows a nickname prompt when the synced
 * player lacks a skin or name. The constructor shows the splash and starts EnterPVPServer. The
 * prompt's result is passed back through SetupPers, which completes the waiting step so the queued
 * entry continues.
 */
namespace CraftyNetworkEngine
{
	using SolleTo.Infrastructure;
	using EvriNex.Content;
	using EvriNex.Managers;
	using EvriNex.Player;
	using EvriNex.Splashes;

	public class AuthorisationWithSkins
	{
		public AuthorisationManager AuthManager { get; private set; }
		
		private SplashScreenLogic splashScreenLogic_;
		private System.Collections.Generic.List<SkinsEntries> skins;
		private PlayerNicknameManager playerNicknameManager_;
		private bool _isUseSplashScreen;
		
		public AuthorisationWithSkins(int modeId, TaskQueue queue = null, bool isUseSplashScreen = true)
		{
			SingletonManager.Get(out splashScreenLogic_);
			SingletonManager.Get(out playerNicknameManager_);
			_isUseSplashScreen = isUseSplashScreen;
			if (_isUseSplashScreen)
				splashScreenLogic_.ShowSplashScreen();
			
			AuthManager = new AuthorisationManager();
			// Subscribed before EnterPVPServer because that call copies only the handlers present
			// at that moment.
			AuthManager.SkinRecoverFailed += HandleSkinRecoverFailed;
			AuthManager.EnterPVPServer(modeId, queue);
		}
		
		private void HandleSkinRecoverFailed()
		{
			playerNicknameManager_.OpenNicknameWindow(SelectorType.Enter, null);
			playerNicknameManager_.OnNicknameChanged += SkinSelectorOnSkinSeleted;
			if(_isUseSplashScreen)
				splashScreenLogic_.HideSplashScreen();
		}

		private void SkinSelectorOnSkinSeleted()
		{
			if(_isUseSplashScreen)
				splashScreenLogic_.ShowSplashScreen();
			var nicknameManager = SingletonManager.Get<MyPlayerManager>();
			AuthManager.SetupPers(nicknameManager.model.nickname, nicknameManager.model.SkinId, null);
			// Unsubscribed after the first change, so later nickname edits do not call SetupPers
			// again.
			playerNicknameManager_.OnNicknameChanged -= SkinSelectorOnSkinSeleted;
		}
	}
}
