/*
 * Checks whether the locally recorded content deploy version matches the one ContentManager
 * publishes, and if it does not, queues a download of a diff or full zip pack. Callers set the
 * task queue and the queue observer, then call Check. Check fetches the singletons and queues a
 * load of content_version.info. Once that load is handled, the stored version is parsed or
 * replaced with a default, then compared with the manifest. The result is either an immediate
 * Completed or a queued zip load, version save and completion report, after which the observer is
 * started. Completed fires only after the new version has been written to the cache.
 */
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using System;
using UnityEngine;

namespace SolleTo.Content
{
    /// <summary>
    ///     Загрузчик контента
    /// </summary>
    public class ContentDownloader
    {
        /// <summary>
        ///     Имя файла версии контента, который указывает какая версия контента загружена
        /// </summary>
        private const string ContentVersionFileName = "content_version.info";

        /// <summary>
        ///     Делегат файловой системы
        /// </summary>
        private FilesManager filesManager_;

        /// <summary>
        ///     Делегат управления задачами
        /// </summary>
        private QueueManager queueManager_;

        /// <summary>
        ///     Наблюдатель очереди
        /// </summary>
        private QueueObserver queueObserver_;

        /// <summary>
        ///     Делегат очереди
        /// </summary>
        private TaskQueue queue_;

        /// <summary>
        ///     Файл версии контента
        /// </summary>
        private FileHolder contentVersionFileHolder_;

        /// <summary>
        ///      Локальные данные версии контента
        /// </summary>
        private LocalContentVersionInfo localContentVersionInfo_;

        /// <summary>
        ///     Менеджер контента
        /// </summary>
        private ContentManager contentManager_;

        /// <summary>
        ///     Событие загрузки контента
        /// </summary>
        public event Action Completed = () => { };

        /// <summary>
        ///     Установка очереди задачь
        /// </summary>
        /// <param name="queue">Делегат очереди</param>
        public void SetQueue(TaskQueue queue)
        {
            // This must run before Check, because every load and every follow-up task is placed on
            // this queue.
            queue_ = queue;
        }

        /// <summary>
        ///     Запуск проверки
        /// </summary>
        public void Check()
        {
            SingletonManager.Get(out filesManager_);
            SingletonManager.Get(out queueManager_);
            SingletonManager.Get(out contentManager_);
            // The version file load is placed on the caller's queue, and the returned holder is
            // kept so the handler can read its text later.
            contentVersionFileHolder_ = filesManager_.AddLoadTask(ContentVersionFileName, FileType.Text, queue_);
            
            // When AddLoadTask returns null, the handler runs at once with no text, which leads to
            // a fresh default version object.
            if (contentVersionFileHolder_ == null)
            {
                OnContentVersionFileLoaded();

                return;
            }

            // Otherwise the handler is added to the same queue as the load task, so that it can
            // read the loaded text.
            queueManager_.AddTask(OnContentVersionFileLoaded, queue_);
        }

        /// <summary>
        ///     Обработка события загрузки файла версии контента
        /// </summary>
        private void OnContentVersionFileLoaded()
        {
            // A null holder and empty text are handled the same way: both create a new default
            // instance.
            string json = (contentVersionFileHolder_ == null ? string.Empty : contentVersionFileHolder_.loadedText);
            if (string.IsNullOrEmpty(json))
            {
                InitLocalContentVersion();
            }
            else
            {
                try
                {
                    localContentVersionInfo_ = JsonUtility.FromJson<LocalContentVersionInfo>(json);
                }
                catch (Exception exception)
                {
                    // If parsing throws, the raw JSON and the exception are logged and a new
                    // instance is used, so ReadContentVersionFile still has an object to compare.
                    Log.Info("Unable to parse json:\n{0}", json);
                    Log.Exception(exception);

                    InitLocalContentVersion();
                }
            }

            ReadContentVersionFile();
        }

        /// <summary>
        ///     Создание и иничиализация версии контента
        /// </summary>
        private void InitLocalContentVersion()
        {
            localContentVersionInfo_ = new LocalContentVersionInfo();
        }

        /// <summary>
        ///     Чтение файла версии контента
        /// </summary>
        private void ReadContentVersionFile()
        {
            int deploy_version = localContentVersionInfo_.deploy_version;
            // deploy and deploy_min are strings parsed with int.Parse, which throws on non-numeric
            // text. Example: local version 12 with deploy "12" completes at once. Local 11 with
            // deploy "12" and deploy_min "11" downloads the diff pack. Local 5 downloads the full
            // pack.
            int deployManifest = int.Parse(contentManager_.VersionInfo.deploy);
            if (deploy_version == deployManifest)
            {
                ReportComplete();
            }
            else if(deploy_version == int.Parse(contentManager_.VersionInfo.deploy_min))
            {
                DownloadDiffPack();
            }
            else
            {
                DownloadFullPack();
            }
        }
        
        private void DownloadDiffPack()
        {
            Log.Info("Download diff !!");
            
            // The two download paths differ only in passing diff_pack or full_pack to
            // GetZipFileUrl. Each queues the zip load, then the version save, then ReportComplete,
            // in that order on the same queue.
            string deployPath = VersionUtil.GetZipFileUrl(contentManager_.VersionInfo.deploy
                , contentManager_.VersionInfo.diff_pack);
            filesManager_.AddLoadZipFileTask(deployPath, queue_);

            queueManager_.AddTask(SaveContentVersionFile, queue_);
            queueManager_.AddTask(ReportComplete, queue_);

            // queueObserver_ must have been set through SetObserver before this point.
            queueObserver_.Start();
        }
        
        private void DownloadFullPack()
        {
            Log.Info("Download full !!");
            
            string deployPath = VersionUtil.GetZipFileUrl(contentManager_.VersionInfo.deploy
                , contentManager_.VersionInfo.full_pack);
            filesManager_.AddLoadZipFileTask(deployPath, queue_);

            queueManager_.AddTask(SaveContentVersionFile, queue_);
            queueManager_.AddTask(ReportComplete, queue_);

            queueObserver_.Start();
        }

        /// <summary>
        ///     Сохранение новой версии контента
        /// </summary>
        private void SaveContentVersionFile()
        {
            // The saved version is the manifest's deploy value, so after a diff pack the local
            // record matches the manifest just as it does after a full pack.
            localContentVersionInfo_.deploy_version = int.Parse(contentManager_.VersionInfo.deploy);

            string json = JsonUtility.ToJson(localContentVersionInfo_);

            // The file is saved under the same name that Check loads, so the next Check compares
            // against this value.
            filesManager_.SaveFileToCache(ContentVersionFileName, json);
        }

        /// <summary>
        ///     Сообщение о загрузке контента
        /// </summary>
        private void ReportComplete()
        {
            Log.Info("ReportComplete !!");
            
            // Completed starts as an empty lambda, so raising it with no subscribers does not
            // throw.
            Completed();
        }

        /// <summary>
        ///     Установка наблюдателя очереди 
        /// </summary>
        /// <param name="queueObserver">Наблюдатель очереди</param>
        public void SetObserver(QueueObserver queueObserver)
        {
            queueObserver_ = queueObserver;
        }
    }
}
