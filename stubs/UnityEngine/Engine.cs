// Stand-in for Unity's engine services: Time, Application, Screen, SystemInfo, QualitySettings, Cursor, Debug, Social.
using System;
using System.IO;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum CursorLockMode { None, Locked, Confined }

    public static class Time
    {
        public const float Step = 1f / 60f;
        static double _time, _unscaled, _levelLoad;
        public static float time => (float)_time;
        /// <summary>
        /// In this stub deltaTime is always the fixed 1/60 step times timeScale, whereas Unity
        /// measures each real frame and caps it at maximumDeltaTime.
        /// </summary>
        public static float deltaTime => Step * timeScale;
        public static float unscaledTime => (float)_unscaled;
        public static float unscaledDeltaTime => Step;
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// fixedTime simply mirrors time here, unlike Unity, where it advances in fixedDeltaTime
        /// steps with the physics loop.
        /// </summary>
        public static float fixedTime => time;
        /// <summary>
        /// This reads the simulated unscaled clock, which only moves when frames advance, unlike
        /// Unity, which measures real elapsed wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup => (float)_unscaled;
        public static float timeSinceLevelLoad => (float)(_time - _levelLoad);
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        internal static void LevelLoaded() => _levelLoad = _time;

        internal static void Advance()
        {
            frameCount++;
            _time += (double)Step * timeScale;
            _unscaled += Step;
        }

        internal static void Reset()
        {
            _time = _unscaled = _levelLoad = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Action<bool> focusChanged;

        public static string persistentDataPath
        {
            get { string p = UnityStandIn.PlayerLoop.PersistentDataPath; Directory.CreateDirectory(p); return p; }
        }
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath => Path.Combine(Path.GetTempPath(), "unity-standin-cache");
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isFocused { get; internal set; } = true;
        public static string version { get; set; } = "1.0";
        public static string unityVersion => "2019.4.0f1";
        public static string identifier { get; set; } = "com.company.game";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string lastOpenedURL { get; private set; }
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// The URL is only recorded and printed here; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("[Application.OpenURL] " + url);
        }

        /// <summary>
        /// This only sets the flag and raises quitting; unlike Unity, it never ends the process.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            quitting?.Invoke();
        }

        internal static void ResetQuit() => quitRequested = false;

        internal static void RaiseFocus(bool focus)
        {
            isFocused = focus;
            focusChanged?.Invoke(focus);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static Rect safeArea => new Rect(0f, 0f, width, height);

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
        /// <summary>
        /// preferredRefreshRate is ignored here, while Unity uses it when it picks the display
        /// mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) => SetResolution(w, h, full);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum GraphicsDeviceType { OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Vulkan = 21, Null = 4 }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceUniqueIdentifier => "standin-" + Environment.MachineName;
        public static int graphicsDeviceID => 0;
        public static string graphicsDeviceName => "Null";
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
        public static string graphicsDeviceVendor => "None";
        public static int graphicsDeviceVendorID => 0;
        public static string graphicsDeviceVersion => "Null";
        public static int graphicsMemorySize => 1024;
        public static bool graphicsMultiThreaded => false;
        public static int graphicsShaderLevel => 30;
        public static int maxTextureSize => 4096;
        public static NPOTSupport npotSupport => NPOTSupport.Full;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => 2000;
        public static string processorType => "x64";
        public static bool supportsAccelerometer => false;
        public static bool supportsComputeShaders => false;
        public static bool supportsImageEffects => true;
        public static bool supportsLocationService => false;
        public static bool supportsRenderTextures => true;
        public static bool supportsSparseTextures => false;
        public static int supportsStencil => 1;
        public static int systemMemorySize => 4096;
    }

    public enum NPOTSupport { None, Restricted, Full }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static int GetQualityLevel() => _level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { _level = index; }
        static int _level;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        static bool _inLog;
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }

        static void Write(LogType type, object message, string stackTrace = "", string printed = null)
        {
            string text = message?.ToString() ?? "Null";
            Console.Out.WriteLine(printed ?? (type == LogType.Log ? text : type + ": " + text));
            if (_inLog) return;
            _inLog = true;
            try { Application.RaiseLog(text, stackTrace, type); }
            finally { _inLog = false; }
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) =>
            Write(LogType.Exception, exception?.GetType().Name + ": " + exception?.Message, exception?.StackTrace ?? "", "Exception: " + exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogAssertion(object message) => Write(LogType.Assert, message);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
    }

    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated => false;
            public string id => "";
            public string userName => "";
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        }

        public static ILocalUser localUser { get; } = new LocalUser();
    }
}
