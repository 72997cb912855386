
/*
 * A permanent singleton that forwards show and hide requests to the splash manager fetched in
 * Init; Init must run before either request.
 */
namespace EvriNex.Splashes {
	public class SplashScreenLogic : PermanentSingleton {
		protected SplashScreenManager splashManager_;

		public override void Init() {
			SingletonManager.Get(out splashManager_);
		}

        public override void Dispose() {
            splashManager_ = null;
        }

        public virtual void ShowSplashScreen() {
        	splashManager_.ShowDefaultScreen();
        }

        public virtual void HideSplashScreen() {
        	splashManager_.HideScreen();
        }
	}
}
