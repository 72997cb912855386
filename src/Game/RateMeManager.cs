/*
 * Shows the rating window whenever PlayerMoodLogic raises MoodForRate, as long as the auth server
 * version is at least 2, and reports the player's choice through ISessionOnline.SendRate. A rating
 * of 3 or more closes the window after a delay and opens the store page for the current platform.
 * A lower rating re-shows the window in its sad state, and closing it for now sends 0. Init must
 * run before any other member, because it fetches the services the handlers use.
 */
using Content;
using SolleTo.Infrastructure;
using SolleTo.Content;
using SolleTo.Utils;
using CraftyNetworkEngine;
using Extensions;
using Game.GameStates;
using Game.Gui;
using EvriNex;
using EvriNex.Gui;
using EvriNex.ShapeEngine;
using Game.Server;
using EvriNex.Chests;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine.Statistics;
using UnityEngine;
using SolleTo.Infrastructure.FileSystem;

namespace Game
{
    public class RateMeManager : Singleton
    {
    	public enum Behaveour
        {
            CloseForNow,
            RateMax,
            RateFew,
        }
        

        /// <summary>
        /// Set by the last rating or close, and read by Close to decide what happens after the
        /// window hides.
        /// </summary>
        Behaveour behaveour_ = Behaveour.CloseForNow;

        Game.GameStates.PlayerMoodLogic logic_;
        ISessionOnline sessionOnline_;
        Game.Gui.RateMeWindowProject window_;
        WindowsManager windowsManager_;

        public RateMeManager()
        {
        }

        /// <summary>
        /// window_ is created lazily by Rate, hence the null check; logic_ comes from Init.
        /// </summary>
        public override void Dispose()
        {
            if (window_ != null)
            {
                window_.ClosedForNow -= HandleClosedForNow;
                window_.Rated -= HandleRated;
            }
            logic_.MoodForRate -= HandleMoodForRate;
        }

        public override void Init()
        {
            SingletonManager.Get<PlayerMoodLogic>(out logic_);
            SingletonManager.Get<WindowsManager>(out windowsManager_);
            SingletonManager.Get<ISessionOnline>(out sessionOnline_);

            logic_.MoodForRate += HandleMoodForRate;
        }

        private void Close()
        {
			if (window_.Visible)
				windowsManager_.ToggleWindow(window_, false);
            
            // RateFew re-shows the window in its sad state with only ClosedForNow attached, so
            // closing it then ends in the default branch.
            switch (behaveour_)
            {
                        
                case Behaveour.RateMax:
                    SendToMarket();
					SingletonManager.Get<HudStateSwitcher>().Switch(1677745184L);
                break;

                case Behaveour.RateFew:
                    window_.SwitchToSadState();
                    window_.ClosedForNow += HandleClosedForNow;
			        windowsManager_.ToggleWindow(window_, false);
                break;
                        
                default:
                    SingletonManager.Get<HudStateSwitcher>().Switch(1677745184L);
                break;
            }
        }


        /// <summary>
        /// Detaches both window handlers, then attaches Close to a one-second timer's completion.
        /// </summary>
        void CloseInSecond()
        {
            window_.ClosedForNow -= HandleClosedForNow;
            window_.Rated -= HandleRated;

            UnityTimer timer = new UnityTimer(1, true);
            timer.Completeted += Close;
        }

        void CloseInstant()
        {
            window_.ClosedForNow -= HandleClosedForNow;
            window_.Rated -= HandleRated;
            Close();
        }

        void HandleClosedForNow()
        {
            behaveour_ = Behaveour.CloseForNow;
            sessionOnline_.SendRate(false, 0);
            CloseInstant();
        }

        private void HandleMoodForRate()
        {		
            Rate();
        }

        /// <summary>
        /// Handlers are attached on each call and removed by CloseInSecond or CloseInstant; the
        /// window object is reused across calls.
        /// </summary>
        public void Rate()
        {
            if(SingletonManager.Get<IAuthOnline>().ServerVersion < 2)
               return;

            if (window_ == null)
                window_ = new Game.Gui.RateMeWindowProject();
            window_.ClosedForNow += HandleClosedForNow;
            window_.Rated += HandleRated;
            window_.Localize();
            window_.SwitchToSmileState();
            if (!window_.Visible)
                windowsManager_.ToggleWindow(window_, false);
        }

        void HandleRated(int value)
        {
            // A value below 3 gives RateFew and 3 or more gives RateMax. SendRate receives value +
            // 1, so value 2 sends 3 and value 4 sends 5.
            behaveour_ = value < 3 ? Behaveour.RateFew : Behaveour.RateMax;
            sessionOnline_.SendRate(false, value + 1);
            CloseInSecond();
        }

        /// <summary>
        /// Opens the URL of the first build whose platform equals the compiled platform; when none
        /// matches, nothing opens.
        /// </summary>
        private void SendToMarket()
        {
            ContentManager m = SingletonManager.Get<ContentManager>();
            foreach (var build in m.VersionInfo.builds)
            {
                if (build.pf == CompileConstants.PLATFORM)
                {
                    Application.OpenURL(build.url);
                    return;
                }
            }
        }
    }
}
