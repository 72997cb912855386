/*
 * Gets one file's bytes for a FileHolder and stores them in the form its FileType names. Start
 * does the whole job on the calling thread: Load reads the cached copy or downloads the file, Fill
 * decodes the bytes into the holder, and State goes from Loading to Loaded or Errored. If silent
 * is set, a failure is still recorded, but the task completes normally.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Interlace.Amf;
using UnityEngine;

namespace SolleTo.Infrastructure.FileSystem
{
    /// <summary>
    /// The queue task that loads one file into its holder: from the cache under
    /// Application.persistentDataPath when asked and present, else over HTTP from the hosting.
    /// A failure leaves State Errored with ErrorMessage, reported unless silent.
    /// </summary>
    public class FileGetter : AsynchronousTask
    {
        public bool silent;

        private readonly FileHolder holder_;
        private readonly FileType type_;
        private readonly string hosting_;
        /// <summary>
        /// When this is false, an existing cache file is read even if useCache_ is false.
        /// </summary>
        private readonly bool remote_;
        private readonly bool useCache_;

        public FileGetter(FileHolder holder, string address, FileType type, string hosting, bool remote, bool useCache)
        {
            holder_ = holder;
            Address = address;
            type_ = type;
            hosting_ = hosting;
            remote_ = remote;
            useCache_ = useCache;
        }

        public LoadState State { get; private set; }

        public string Address { get; private set; }

        public string ErrorMessage { get; private set; }

        public override void Start()
        {
            State = LoadState.Loading;
            try
            {
                // Fill runs only after Load has succeeded, so a decoding exception also ends in
                // the catch and marks the getter Errored. Anything Fill stored in the holder
                // before it threw stays there.
                Fill(Load());
                State = LoadState.Loaded;
            }
            catch (Exception e)
            {
                State = LoadState.Errored;
                ErrorMessage = "Unable to load " + Address + ": " + e.Message;
                if (!silent)
                {
                    // The return skips the Complete call below, so the task finishes only once:
                    // either with an error or normally.
                    CompleteWithError(ErrorMessage, -1);
                    return;
                }
            }
            Complete();
        }

        private byte[] Load()
        {
            string cachePath = FilesManager.GetCachePath(Address);
            if ((useCache_ || !remote_) && File.Exists(cachePath))
            {
                return File.ReadAllBytes(cachePath);
            }
            // The two parts are joined with exactly one slash: hosting "files/" and address
            // "a/b.txt" give "files/a/b.txt". GetResult blocks until the download ends and
            // rethrows a failure into Start's catch.
            byte[] bytes = FilesManager.Http.GetByteArrayAsync(hosting_.TrimEnd('/') + "/" + Address).GetAwaiter().GetResult();
            if (useCache_)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
                File.WriteAllBytes(cachePath, bytes);
            }
            return bytes;
        }

        private void Fill(byte[] bytes)
        {
            // The raw bytes are kept for the Bytes type, or when the holder asks for them, in
            // addition to any decoded form that follows.
            if (holder_.saveBytes || type_ == FileType.Bytes)
            {
                holder_.loadedBytes = bytes;
            }
            switch (type_)
            {
                case FileType.Text:
                    holder_.loadedText = Encoding.UTF8.GetString(bytes);
                    break;
                case FileType.Texture:
                    // The 2x2 size does not last: LoadImage resizes the texture to the image it
                    // decodes.
                    holder_.loadedTexture = new Texture2D(2, 2);
                    holder_.loadedTexture.LoadImage(bytes);
                    break;
                case FileType.AmfArray:
                    holder_.loadedAmfArray = AmfReader.Read(bytes).AmfArrayValue;
                    break;
                case FileType.Bundle:
                    holder_.loadedAssetBundle = AssetBundle.LoadFromMemory(bytes);
                    break;
                case FileType.Zip:
                    // The archive is extracted into Application.persistentDataPath and replaces
                    // existing files, because the true argument allows overwriting. Nothing is
                    // stored in the holder for this type.
                    using (var zip = new ZipArchive(new MemoryStream(bytes)))
                    {
                        zip.ExtractToDirectory(Application.persistentDataPath, true);
                    }
                    break;
            }
        }
    }
}
