using System;

namespace SolleTo.Content
{
    /// <summary>
    /// content_version.info in the cache: the deploy whose packs were last unpacked there.
    /// </summary>
    [Serializable]
    public class LocalContentVersionInfo
    {
        public int deploy_version;
    }
}
