/*
 * Serializable shapes that JsonUtility fills from the version file and the loading-news file.
 * Field names match the JSON keys, and keys missing from the JSON leave fields at their defaults.
 */
using System;
using UnityEngine;

namespace SolleTo.Content
{
    [Serializable]
    public class ContentPlatformInfo
    {
        public string build;
        public string build_test;
        public string build_min;
        public string build_test_min;
        public string pf;
        public string url;
    }

    [Serializable]
    public class ContentVersionInfo
    {
        public ContentPlatformInfo[] builds;
        public ContentBundleInfo[] bundle_builds;

        public string deploy;
        public string deploy_min;
        public string full_pack;
        public string diff_pack;
    }

    [Serializable]
    public class LoadingNews
    {
        public string title;
        public string text;
        public string header;
        public string picture;
        public int shows_amount;

        /// <summary>
        /// With a null picture, the concatenation yields just the folder path.
        /// </summary>
        public string GetFullIconPath()
        {
            return "content/loading_news/" + picture;
        }
    }
}
