/*
 * Serializable record of five string fields: build, build_min, pf, url and bid.
 */
using System;

namespace SolleTo.Content
{
    [Serializable]
    public class ContentBundleInfo
    {
        public string build;
        public string build_min;
        public string pf;
        public string url;
        public string bid;
    }
}
