/*
 * Shows a queue observer's loading progress on the shared loading-screen widgets. The constructor
 * fetches the singletons, shows the slider (zeroing it if asked), and subscribes to the observer's
 * events and to the per-frame Update. The event handlers only store the latest values and set
 * flags. Update copies those values each frame into the slider and the caption, percent and
 * download texts. After the observer reports completion, its handlers are detached and the next
 * Update unsubscribes itself.
 */
using System;
using SolleTo.Infrastructure;
using SolleTo.Utils.Unity;
using EvriNex.Infrastructure;
using EvriNex.Splashes;
using UnityEngine;

namespace EvriNex.Gui
{
    public class Preloader
    {
        private bool completed_;
        private CanvasGroup group_;
        private QueueObserver observer_;
        private float progress_;
        private string progressText_;
        private string progressAddText_;
        private bool progressed_;
        private UIProgressBar slider_;
        private UnityEvent unityEvent_;
        private SplashScreenManager loadingScreenManager_;
        /// <summary>
        /// The observer's 0..1 progress becomes offset + progress * ratio, so one queue can fill
        /// part of the bar; offset 0.5 and ratio 0.5 map it onto the second half.
        /// </summary>
        public float offset = 0;
        public float ratio = 1;

        public Preloader(QueueObserver observer, bool showTutorial = false,bool reset = true)
        {
            observer_ = observer;

            PrefabsManagerNGUI prefabsManager;
            SingletonManager.Get(out prefabsManager);

            SingletonManager.Get(out unityEvent_);
            SingletonManager.Get(out loadingScreenManager_);
            if (loadingScreenManager_.Slider != null)
            {
                loadingScreenManager_.Slider.gameObject.SetActive(true);
                // Passing reset = false keeps the bar where an earlier stage left it, which suits
                // a non-zero offset.
                if(reset)
                    loadingScreenManager_.Slider.value = 0;
            }
            
            // These handlers run wherever the observer raises its events, so they only record
            // values; Update applies them to the widgets.
            observer_.Progressed += Observer_Progressed;
            observer_.Completed += Observer_Completed;

            unityEvent_.Subscribe(UnityEventType.Update, Update);
        }

        private void Observer_Completed(object sender, EventArgs e)
        {
            // Detaching here means later events are ignored, while the stored values stay for the
            // final Update.
            completed_ = true;
            observer_.Progressed -= Observer_Progressed;
            observer_.Completed -= Observer_Completed;
        }

        private void Observer_Progressed(object sender, ProgressEventArguments e)
        {
            progress_ = e.Progress;
            progressText_ = e.Text;
            progressAddText_ = e.AddText;
            progressed_ = true;
        }

        private void Update()
        {
            // progressed_ is never cleared, so after the first event every frame rewrites the
            // widgets with the latest stored values.
            if (progressed_)
            {
                // For example, offset 0.5, ratio 0.5 and progress_ 0.4 give 0.7, shown as "70%"; a
                // value of 0.05 formats as "05%".
                var progress = offset + progress_ * ratio;
                if (loadingScreenManager_.Slider != null)
                {
                    loadingScreenManager_.Slider.value = progress;
                }
                if (loadingScreenManager_.Text != null && !string.IsNullOrEmpty(progressText_))
                {
                    loadingScreenManager_.Text.text = progressText_;
                }
                if (loadingScreenManager_.PercentText != null)
                {
                    loadingScreenManager_.PercentText.gameObject.SetActive(true);
                    loadingScreenManager_.PercentText.text = string.Format("{0:00}%", progress * 100);
                }
                
                // An empty extra text hides the download label instead of leaving old text on it.
                if (loadingScreenManager_.DownloadedText != null && !string.IsNullOrEmpty(progressAddText_))
                {
                    loadingScreenManager_.DownloadedText.gameObject.SetActive(true);
                    loadingScreenManager_.DownloadedText.text = progressAddText_;
                }
                else if (loadingScreenManager_.DownloadedText != null)
                {
                    loadingScreenManager_.DownloadedText.gameObject.SetActive(false);
                }

                // This check runs every frame while progress stays above 0.99, so Complete can be
                // called more than once.
                if (progress > 0.99f)
                {
                    Complete();
                }    
            }
            // Checked after the widgets are written, so the values from the last event still reach
            // the screen before Update stops.
            if (completed_)
            {
                unityEvent_.Unsubscribe(UnityEventType.Update, Update);
            }    
        }

        private void Complete()
        {
            if (loadingScreenManager_.PercentText != null)
                loadingScreenManager_.PercentText.text = string.Empty;
        }
    }
}
