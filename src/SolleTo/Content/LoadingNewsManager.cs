/*
 * Shows a loading news window once while content loads. Init builds a hidden NGUI window under the
 * UI root and waits for ContentManager.ReadyToLoad, whose language argument picks the news file to
 * download. When the file arrives, a per-version show counter persisted in user settings decides
 * whether the window opens. The static newsShowed_ flag stops the whole sequence for the rest of
 * the process once news has been shown.
 */
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using EvriNex.Infrastructure;
using Game.Gui;
using Game.Gui.Misc;
using UnityEngine;

namespace SolleTo.Content
{
	public class LoadingNewsManager : PermanentSingleton
	{
		private const string FILE_NAME = "news/loading_news_{0}.info";

        private static bool newsShowed_ = false;
		private ContentManager contentManager_;
		private FilesManager filesManager_;
		private QueueManager queueManager_;
		private LoadingNewsWindow window_;
		private NguiManager nguiManager_;

		private FileHolder newsFileHolder_;

		private GameObject parent_;

		public override void Init()
		{
		    if (newsShowed_)
                return;
            
			SingletonManager.Get(out contentManager_);
			SingletonManager.Get(out filesManager_);
			SingletonManager.Get(out queueManager_);
			SingletonManager.Get(out nguiManager_);

			contentManager_.ReadyToLoad += ContentManagerOnReadyToLoad;

			Build();
		}

		private void Build()
		{
		    if (newsShowed_ || parent_ != null)
                return;
            
			parent_ = new GameObject("LoadingNewsPanel");
			var panel = parent_.AddComponent<UIPanel>();
			panel.depth = 1011;
			// Layer 5 is Unity's built-in UI layer.
			parent_.layer = 5;
			parent_.transform.SetParent(nguiManager_.UiRoot.transform);
			parent_.transform.localScale = Vector3.one;

			CreateWindow();
		}

		private void CreateWindow()
		{
			PrefabsManagerNGUI prefabsManagerNgui;
			SingletonManager.Get(out prefabsManagerNgui);

			var hierarchy = prefabsManagerNgui.InstantiateNGUIIn<LoadingNewsWindowHierarchy>("UILoadingNewsWindow", parent_);
			hierarchy.RootGameObject.SetActive(false);
			window_ = new LoadingNewsWindow(hierarchy);
		}

		private void ContentManagerOnReadyToLoad(string lang)
		{
			// Unsubscribing first makes this run once per Init. The news load is queued with a
			// null queue argument, followed by HandleNewsLoaded.
			contentManager_.ReadyToLoad -= ContentManagerOnReadyToLoad;

		    if (newsShowed_)
                return;

            string path = string.Format(FILE_NAME, lang);
			newsFileHolder_ = filesManager_.AddLoadTask(path, FileType.Text, null, true, false, true, null, false, false);
			newsFileHolder_.fileGetter.silent = true;
			queueManager_.AddTask(HandleNewsLoaded, null);
		}

		private void HandleNewsLoaded()
		{
			if (newsFileHolder_.fileGetter.State == LoadState.Errored)
			{
				MessageBroadcaster.ReportError(-1, newsFileHolder_.fileGetter.ErrorMessage);
			}
			else
			{
			    PersistanceUserSettings presist = PersistanceManager.Get<PersistanceUserSettings>();
			    // The counter restarts whenever the app version differs from the one it was
			    // counted for.
			    if (presist.newsVersion != DataStorage.version)
			    {
			        presist.newsVersion = DataStorage.version;
			        presist.newsShows = 0;
			    }

				LoadingNews newsInfo;

				try
				{
					newsInfo = JsonUtility.FromJson<LoadingNews>(newsFileHolder_.loadedText);
				}
				catch (System.Exception e)
				{
					Log.Error("Unable to parse json:\n{0}", newsFileHolder_.loadedText);
					Log.Exception(e);
					MessageBroadcaster.ReportError(-1, "Unable to load LoadingNews file");
					return;
				}

			    // A shows_amount of 0 means never show, a negative value means no limit, and a
			    // positive value caps the count. For example, with 3 the window opens while
			    // newsShows is 0, 1 or 2.
			    if (newsInfo == null || newsInfo.shows_amount == 0 || (newsInfo.shows_amount > 0 && presist.newsShows >= newsInfo.shows_amount))
                    return;

                newsShowed_ = true;
			    presist.newsShows++;
			    PersistanceManager.Save(presist);

			    window_.SetParams(newsInfo);
				window_.OpenWindow();
			}
		}

		public void CloseWindow()
		{
			// After the first close, window_ is null, so further calls do nothing.
			if (window_ == null) return;

			window_.CloseWindow();
			window_ = null;
		}
	}
}
