using System.Collections.Generic;

namespace SolleTo.Infrastructure.FileSystem
{
    /// <summary>
    /// Keeps the permanent files (FileHolder.permanent) of FilesManagers gone with their state, so
    /// the next FilesManager hands them out without loading them again.
    /// </summary>
    public class PermanentFilesManager : PermanentSingleton
    {
        public readonly Dictionary<string, FileHolder> files = new Dictionary<string, FileHolder>();
    }
}
