/*
 * String constants for platform types and atlas quality sets, grouped in two static classes so
 * callers compare against one shared value instead of repeating literals.
 */
namespace engine.system
{
    public static class SYSTEM_TYPE
    {
        public static readonly string STANDALONE_OSX = "OSX";
        public static readonly string STANDALONE_WIN = "WIN";
        public static readonly string ANDROID = "ANDROID";
        public static readonly string IOS = "IOS";
        public static readonly string UNKNOWN = "UNKNOWN";
    }

    public static class TYPE_ATLAS
    {
        public static readonly string HD = "hd";
        public static readonly string SD = "sd";
    }
}
