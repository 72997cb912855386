/*
 * Holds release and test base URLs for the auth, content and statistics services. The static
 * fields start at the release values.
 */
namespace Game.Server
{
    public class ServerConfig
    {
        #region Constants
        public const string AUTH_URL_RELEASE = "http://api.example/auth/";
        public const string CONTENT_URL_RELEASE = "http://api.example/public/";
        public const string STATISTICS_URL_RELEASE = "http://api.example/stat/";

        public const string AUTH_URL_TEST = "http://api-test.example/auth/";
        public const string CONTENT_URL_TEST = "http://api-test.example/public/";
        public const string STATISTICS_URL_TEST = "http://api-test.example/stat/";
        #endregion

        #region Common
        /// <summary>
        /// These are static fields, not constants, so code can point them at the _TEST URLs at run
        /// time.
        /// </summary>
        public static string AUTH_URL = AUTH_URL_RELEASE;
        public static string CONTENT_URL = CONTENT_URL_RELEASE;
        public static string STATISTICS_URL = STATISTICS_URL_RELEASE;
        #endregion
    }
}
