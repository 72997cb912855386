using System;

namespace SolleTo.Content
{
    /// <summary>
    /// Content addresses per deploy, and comparison of dotted build versions ("1.10.2").
    /// </summary>
    public static class VersionUtil
    {
        public static string GetSettingsUrl(string deploy, string lang)
        {
            return "deploy/" + deploy + "/settings_" + lang + ".amf";
        }

        public static string GetZipFileUrl(string deploy, string pack)
        {
            return "deploy/" + deploy + "/" + pack;
        }

        /// <summary>
        /// True when version is at least minVersion.
        /// </summary>
        public static bool Compare(string version, string minVersion)
        {
            return CompareVersions(version, minVersion) >= 0;
        }

        /// <summary>
        /// True when version lies between minVersion and maxVersion, both included.
        /// </summary>
        public static bool CompareInterval(string version, string minVersion, string maxVersion)
        {
            return CompareVersions(version, minVersion) >= 0 && CompareVersions(version, maxVersion) <= 0;
        }

        private static int CompareVersions(string a, string b)
        {
            string[] left = a.Split('.');
            string[] right = b.Split('.');
            for (int i = 0; i < Math.Max(left.Length, right.Length); i++)
            {
                int l = i < left.Length ? int.Parse(left[i]) : 0;
                int r = i < right.Length ? int.Parse(right[i]) : 0;
                if (l != r)
                {
                    return l.CompareTo(r);
                }
            }
            return 0;
        }
    }
}
