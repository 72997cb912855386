/*
 * Drives startup content loading on one Unity-thread task queue. It fetches the remote
 * versions.info (or the local one in offline mode) and parses it into VersionInfo. It then checks
 * the running app version against per-platform minimum builds and downloads the language-specific
 * AMF settings file. Each step queues its handler after its load task on the same queue, so
 * handlers run only once those downloads are done. Subscribers join in through events:
 * NewVersionDetected halts the sequence with a build url, ReadyToPrivacy and ReadyToLoad fire
 * before the settings download, ReadyToDeserialize exposes the parsed data, and Loaded ends it
 * with a simulate flag.
 */
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using EvriNex.Splashes;
using Extensions;
using Interlace.Amf;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolleTo.Content
{
    public class ContentManager : PermanentSingleton
    {
        /// <summary>
        /// When true, a remote version file that is neither loaded nor errored falls back to the
        /// local versions.info. A successful remote check also continues through the local file
        /// instead of loading content directly.
        /// </summary>
        public bool offlineMode;

        private ContentVersionInfo versionInfo_;

        public FileHolder contentFile;
        private FilesManager filesManager_;
        private string lang_;

        private string localDeployVersion_;
        private TaskQueue queue_;
        private QueueManager queueManager_;
        /// <summary>
        /// A null versionFileRemote_ is what makes Load run the full remote check, and once it is
        /// set, later Load calls skip that check. versionFileCurrent_ plays the same role for the
        /// local file in LoadCurrentVersion.
        /// </summary>
        private FileHolder versionFileCurrent_;
        private FileHolder versionFileRemote_;

        private ContentDownloader contentDownloader_;
        private QueueObserver queueObserver_;
        private PrivacyManager privacyManager_;

        public event Action ReadyToDeserialize;

        public event EventHandler<BoolEventArguments> Loaded;

        public event EventHandler<MessageEventArguments> NewVersionDetected;

        /// <summary>
        /// These three start with an empty handler, so they can be raised without a null check. The
        /// others are checked for null, and a null NewVersionDetected disables the minimum-build
        /// checks entirely.
        /// </summary>
        public event Action TestVersionDetected = () => { };

        public event Action ReadyToPrivacy = () => { };

        public event Action<string> ReadyToLoad = _ => { };

        public override bool AllowReinitialization
        {
            get { return true; }
        }

        public ContentVersionInfo VersionInfo
        {
            get { return versionInfo_; }
            private set { versionInfo_ = value; }
        }

        public IDictionary<string, AmfDataStruct> AssociativeElements { get; private set; }

        public string LocalDeployVersion
        {
            get { return localDeployVersion_; }
            private set { localDeployVersion_ = value; }
        }

        public string ServerDeployVersion { get; set; }

        /// <summary>
        /// The next Load repeats the remote version check. Init has to run again first, because
        /// LoadContentProcess uses the downloader.
        /// </summary>
        public void Clear()
        {
            versionFileCurrent_ = null;
            versionFileRemote_ = null;
            contentDownloader_ = null;
        }

        public override void Init()
        {
            SingletonManager.Get(out queueManager_);
            SingletonManager.Get(out filesManager_);
            SingletonManager.Get(out privacyManager_);
            contentDownloader_ = new ContentDownloader();
        }

        /// <summary>
        /// Each call creates a new queue. On the first call, or after Clear, it shows the splash
        /// and a preloader tied to the observer, then queues the remote download followed by
        /// HandleVersionFileRemote. Later calls re-read the local file in offline mode or report a
        /// simulated load at once.
        /// </summary>
        public void Load(string lang)
        {
            lang_ = lang;
            queue_ = queueManager_.AddUnityThreadQueue();

            if (versionFileRemote_ == null)
            {
                queueObserver_ = new QueueObserver();
                queueObserver_.AddQueue(queue_);
                SingletonManager.Get<SplashScreenLogic>().ShowSplashScreen();

                new EvriNex.Gui.Preloader(queueObserver_, false, true);

                #region Download VersionInfo

                // Appending the current tick count gives every request a distinct URL.
                string time = DateTime.Now.Ticks.ToString();
                versionFileRemote_ = filesManager_.AddLoadTask("versions.info?t=" + time, FileType.Text, queue_, true, false, true, null, false, true);
                versionFileRemote_.fileGetter.silent = true;
                queueManager_.AddTask(HandleVersionFileRemote, queue_);

                #endregion
            }
            else if (offlineMode)
            {
                LoadCurrentVersion();
            }
            else
            {
                Report(true);
            }
        }

        /// <summary>
        /// simulate is true when nothing new was downloaded and false after the settings download
        /// completes. With no Loaded subscriber, the result is only logged.
        /// </summary>
        protected void Report(bool simulate)
        {
            if (Loaded == null)
                Log.Error("Content Loaded but nobody cares!");
            else
            {
                Loaded(this, new BoolEventArguments(simulate));
            }
        }

        #region Loading Texts

        /// <summary>
        /// An errored getter reports its message. A loaded file is parsed with
        /// HandleVersionFileRemoteAsync as the continuation. Any other state falls back to the
        /// local file in offline mode, or else reports error 1003 with the address.
        /// </summary>
        private void HandleVersionFileRemote()
        {
            if (versionFileRemote_.fileGetter.State == LoadState.Errored)
            {
                MessageBroadcaster.ReportError(-1, versionFileRemote_.fileGetter.ErrorMessage);
            }
            else if (versionFileRemote_.fileGetter.State == LoadState.Loaded)
            {
                ReadVersion(versionFileRemote_, HandleVersionFileRemoteAsync);
            }
            else if (offlineMode)
            {
                LoadCurrentVersion();
            }
            else
            {
                MessageBroadcaster.ReportError(1003, versionFileRemote_.fileGetter.Address);
            }
        }

        private void HandleVersionFileRemoteAsync(bool result)
        {
            // A false result means ReadVersion already reported an error or raised a new-version
            // event, so nothing more is done.
            if (!result) return;

            if (offlineMode)
            {
                LoadCurrentVersion();
            }
            else
            {
                LoadContent();
            }
        }

        private void LoadContent()
        {
            // ReadyToLoad and the settings download happen only when the privacy manager invokes
            // this continuation. ReadyToPrivacy is raised right after it is registered.
            privacyManager_.SetParams(queue_, () =>
            {
                ReadyToLoad(lang_);
                LoadContentProcess();
            });

            ReadyToPrivacy();
        }

        private void LoadContentProcess()
        {
            Log.Info("Content Version: {0}", VersionInfo.deploy);

            // The settings path is built from VersionInfo.deploy and the language, so VersionInfo
            // must be non-null here. Completed is subscribed on every call, and Check is queued
            // after the AMF load task.
            var path = VersionUtil.GetSettingsUrl(VersionInfo.deploy, lang_);
            contentFile = filesManager_.AddLoadAmfArrayTask(path, queue_, true, true);
            contentFile.saveBytes = true;
            contentDownloader_.SetQueue(queue_);
            contentDownloader_.SetObserver(queueObserver_);
            contentDownloader_.Completed += HandleContentLoaded;
            queueManager_.AddTask(contentDownloader_.Check, queue_);
        }

        private void HandleContentLoaded()
        {
            queueObserver_.RemoveQueue(queue_);

            // Assigned before ReadyToDeserialize is raised, so its subscribers can read
            // AssociativeElements.
            AssociativeElements = contentFile.loadedAmfArray.AssociativeElements;
            if (ReadyToDeserialize != null)
                ReadyToDeserialize();

            Report(false);
        }

        private void LoadCurrentVersion()
        {
            // The local file is requested without a tick suffix. Once its holder exists, later
            // calls only report a simulated load.
            if (versionFileCurrent_ == null)
            {
                versionFileCurrent_ = filesManager_.AddLoadTextTask("versions.info", queue_, true, false, false);
                queueManager_.AddTask(ReadCurrentVersion, queue_);
            }
            else
            {
                Report(true);
            }
        }

        private void ReadCurrentVersion()
        {
            ReadVersion(versionFileCurrent_, ReadCurrentVersionAsync);
        }

        private void ReadCurrentVersionAsync(bool result)
        {
            // Any false result reports error 1003 with the local address, including one that
            // follows a NewVersionDetected event.
            if (result)
            {
                LoadContent();
            }
            else
            {
                MessageBroadcaster.ReportError(1003, versionFileCurrent_.fileGetter.Address);
            }
        }

        /// <summary>
        /// Parses the JSON into VersionInfo and decides whether loading may go on. The callback
        /// gets false on a parse failure, a required update, or when neither build list is present.
        /// bundle_builds takes precedence, and when it is present, builds is never examined.
        /// </summary>
        private void ReadVersion(FileHolder versionFile, Action<bool> callback)
        {
            try
            {
                VersionInfo = JsonUtility.FromJson<ContentVersionInfo>(versionFile.loadedText);
            }
            catch (Exception e)
            {
                Log.Error("Unable to parse json:\n{0}", versionFile.loadedText);
                Log.Exception(e);
                MessageBroadcaster.ReportError(-1, "Unable to load VersionInfo file");
                callback(false);
                return;
            }

            LocalDeployVersion = VersionInfo != null ? VersionInfo.deploy : null;

            Log.Info("VersionInfo", versionFile.loadedText);

            if (VersionInfo != null && VersionInfo.bundle_builds != null)
            {
                foreach (var build in VersionInfo.bundle_builds)
                {
                    // An entry blocks loading only if it has a build_min, matches this platform
                    // and bundle identifier, has a NewVersionDetected listener, and
                    // VersionUtil.Compare rejects the running version. The first such entry wins.
                    if (!string.IsNullOrEmpty(build.build_min) &&
                        build.pf == CompileConstants.PLATFORM &&
                        build.bid == DataStorage.bundleIdentifier &&
                        NewVersionDetected != null &&
                        !VersionUtil.Compare(DataStorage.version, build.build_min))
                    {
                        Log.Info("New version detected");

                        NewVersionDetected(this, new MessageEventArguments(build.url));
                        callback(false);
                        return;
                    }
                }

                Log.Info("Version is actual");
                callback(true);
            }
            else if (VersionInfo != null && VersionInfo.builds != null)
            {
                foreach (var build in VersionInfo.builds)
                {
                    if (build.pf != CompileConstants.PLATFORM) continue;

                    // A test window needs both bounds. When the running version falls inside it,
                    // versions.info is fetched again and the callback goes to the reload, skipping
                    // this entry's minimum check and any later entries.
                    var isTest = !string.IsNullOrEmpty(build.build_test_min) &&
                                 !string.IsNullOrEmpty(build.build_test);
                    if (isTest && VersionUtil.CompareInterval(DataStorage.version, build.build_test_min, build.build_test))
                    {
                        TestVersionDetected.SafeInvoke();
                        Log.Info("Version test is actual");
                        ReloadVersionInfo(callback);
                        return;
                    }

                    // This is the same minimum-build rule as for bundles, without the bundle
                    // identifier check.
                    if (!string.IsNullOrEmpty(build.build_min) &&
                        NewVersionDetected != null &&
                        !VersionUtil.Compare(DataStorage.version, build.build_min))
                    {
                        Log.Info("New version detected");

                        NewVersionDetected(this, new MessageEventArguments(build.url));
                        callback(false);
                        return;
                    }
                }

                Log.Info("Version is actual");
                callback(true);
            }
            else
            {
                Log.Warning("Unable to read VersionInfo file!");
                MessageBroadcaster.ReportError(-1, "Unable to load VersionInfo file");
                callback(false);
            }
        }

        /// <summary>
        /// versionFileRemote_ now points at the new holder, and ReloadVersionInfoAsync is queued
        /// after its download with the original callback.
        /// </summary>
        private void ReloadVersionInfo(Action<bool> callback)
        {
            var time = DateTime.Now.Ticks.ToString();
            versionFileRemote_ = filesManager_.AddLoadTask("versions.info?t=" + time, FileType.Text, queue_, true, false, true, null, false, true);
            versionFileRemote_.fileGetter.silent = true;
            queueManager_.AddTask(() => ReloadVersionInfoAsync(callback), queue_);
        }

        /// <summary>
        /// Replaces VersionInfo without repeating the build checks, so the test-window decision
        /// stands. A parse error or a null result reports an error and passes false.
        /// </summary>
        private void ReloadVersionInfoAsync(Action<bool> action)
        {
            VersionInfo = null;

            try
            {
                VersionInfo = JsonUtility.FromJson<ContentVersionInfo>(versionFileRemote_.loadedText);
            }
            catch (Exception e)
            {
                Log.Error("Unable to parse json:\n{0}", versionFileRemote_.loadedText);
                Log.Exception(e);
                MessageBroadcaster.ReportError(-1, "Unable to load VersionInfo file");
                action(false);
                return;
            }

            if (VersionInfo == null)
            {
                MessageBroadcaster.ReportError(-1, "Unable to load VersionInfo file");
                action(false);
                return;
            }

            LocalDeployVersion = VersionInfo.deploy;

            Log.Info("New VersionInfo", versionFileRemote_.loadedText);

            action(true);
        }

        #endregion
    }
}
