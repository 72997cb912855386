using System;

/// <summary>
/// What the build was made for: the Android phone build (not the editor). Content
/// is the release content unless the environment variable CONTENT_IS_TEST is "1" or "true".
/// </summary>
public static class CompileConstants
{
    public const bool EDITOR = false;
    public const bool MOBILE = true;
    public const bool IOS = false;
    public const bool ANDROID = true;

    /// <summary>
    /// The platform name sent to the servers and matched against the "pf" of content entries.
    /// </summary>
    public const string PLATFORM = "ANDROID";

    public static readonly bool CONTENT_IS_TEST = IsSet("CONTENT_IS_TEST");
    public static readonly bool CONTENT_IS_RELEASE = !CONTENT_IS_TEST;

    public static readonly string BUNDLE_TYPE = CONTENT_IS_TEST ? "test" : "release";

    private static bool IsSet(string name)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
    }
}
