/*
 * Gives out one FileHolder per path and queues its load. AddLoadTask reuses a held file unless
 * asked to reload or its last load errored; otherwise it makes a new holder whose FileGetter goes
 * on a QueueManager queue. Init must run first, since it fetches the QueueManager. On Dispose,
 * permanent holders pass to the PermanentFilesManager, and TryGetHolder searches there too, so a
 * later FilesManager finds them loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace SolleTo.Infrastructure.FileSystem
{
    /// <summary>
    /// Hands out one FileHolder per address and queues its load. Addresses are relative to
    /// defaultHosting (the content URL) and to the cache folder, Application.persistentDataPath.
    /// </summary>
    public class FilesManager : Singleton
    {
        public static readonly HttpClient Http = new HttpClient();

        public string defaultHosting;

        private readonly Dictionary<string, FileHolder> files_ = new Dictionary<string, FileHolder>();
        private QueueManager queueManager_;
        private PermanentFilesManager permanentFiles_;

        public static string GetCachePath(string address)
        {
            // The query part is dropped, so "a/b.amf?v=3" is cached at persistentDataPath/a/b.amf.
            return Path.Combine(Application.persistentDataPath, address.Split('?')[0]);
        }

        public override void Init()
        {
            SingletonManager.Get(out queueManager_);
            // TryGet leaves this null when no PermanentFilesManager is registered; Dispose and
            // TryGetHolder check for that.
            SingletonManager.TryGet(out permanentFiles_);
        }

        /// <summary>
        /// remote: may fetch from the hosting; useCache: read the cached copy when present and
        /// keep what is fetched; reload: fetch again even when a holder is loaded. Without remote,
        /// a file missing from the cache gives null.
        /// </summary>
        public FileHolder AddLoadTask(string path, FileType type, TaskQueue queue, bool remote = false, bool useCache = false,
            bool reload = false, Action<FileHolder> loaded = null, bool permanent = false, bool unique = false)
        {
            // This returns before any holder is made or task queued.
            if (!remote && !File.Exists(GetCachePath(path)))
            {
                return null;
            }
            FileHolder holder;
            // An errored holder is replaced by a fresh load, so asking again retries a failed
            // file.
            if (!reload && TryGetHolder(path, out holder) && holder.fileGetter.State != LoadState.Errored)
            {
                return holder;
            }
            holder = new FileHolder();
            holder.permanent = permanent;
            holder.fileGetter = new FileGetter(holder, path, type, defaultHosting, remote, useCache);
            // This overwrites any earlier holder for the path; since TryGetHolder looks in files_
            // first, the new one wins over a permanent copy.
            files_[path] = holder;
            queueManager_.AddTask(holder.fileGetter, queue);
            if (loaded != null)
            {
                // The callback is added to the same queue right after the getter and receives this
                // holder.
                queueManager_.AddTask(() => loaded(holder), queue);
            }
            return holder;
        }

        public FileHolder AddLoadTextTask(string path, TaskQueue queue, bool remote, bool useCache, bool reload)
        {
            return AddLoadTask(path, FileType.Text, queue, remote, useCache, reload);
        }

        public FileHolder AddLoadAmfArrayTask(string path, TaskQueue queue, bool remote, bool useCache)
        {
            return AddLoadTask(path, FileType.AmfArray, queue, remote, useCache);
        }

        public FileHolder AddLoadBundleTask(string path, TaskQueue queue, bool remote, bool useCache)
        {
            return AddLoadTask(path, FileType.Bundle, queue, remote, useCache);
        }

        public FileHolder AddLoadZipFileTask(string path, TaskQueue queue)
        {
            // Zip packs are always fetched from the hosting, never read from the cache, and
            // reloaded each time.
            return AddLoadTask(path, FileType.Zip, queue, true, false, true);
        }

        public void SaveFileToCache(string path, string text)
        {
            string cachePath = GetCachePath(path);
            // CreateDirectory makes any missing parent folders, so nested addresses can be
            // written.
            Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
            File.WriteAllText(cachePath, text);
        }

        /// <summary>
        /// Permanent holders go on to the PermanentFilesManager.
        /// </summary>
        public override void Dispose()
        {
            if (permanentFiles_ == null)
            {
                return;
            }
            foreach (KeyValuePair<string, FileHolder> pair in files_)
            {
                if (pair.Value.permanent)
                {
                    // A holder already kept under the same path is replaced.
                    permanentFiles_.files[pair.Key] = pair.Value;
                }
            }
        }

        private bool TryGetHolder(string path, out FileHolder holder)
        {
            return files_.TryGetValue(path, out holder) || (permanentFiles_ != null && permanentFiles_.files.TryGetValue(path, out holder));
        }
    }
}
