/*
 * Base for platform-specific device information. Get creates one shared instance on first use:
 * AndroidSystemInfo when CompileConstants.ANDROID is set, DesktopSystemInfo otherwise. The base
 * supplies the device type from CompileConstants.MOBILE and the device id from Unity, and
 * subclasses supply the rest.
 */
namespace engine.system
{
    /// <summary>
    /// What the game knows of the device it runs on; Get is the one for this build's platform.
    /// </summary>
    public abstract class ISystemInfo
    {
        private static ISystemInfo instance_;

        public static ISystemInfo Get
        {
            get
            {
                if (instance_ == null)
                {
                    instance_ = CompileConstants.ANDROID ? (ISystemInfo)new AndroidSystemInfo() : new DesktopSystemInfo();
                }
                return instance_;
            }
        }

        public virtual DeviceType DeviceType
        {
            get { return CompileConstants.MOBILE ? DeviceType.Handheld : DeviceType.Desktop; }
        }

        public virtual string UniqueDeviceId
        {
            get { return UnityEngine.SystemInfo.deviceUniqueIdentifier; }
        }

        public abstract string Version { get; }
        public abstract string VersionCode { get; }
        public abstract string ModelDeviceName { get; }
        public abstract string DeviceSystemName { get; }
        public abstract string SystemCoutry { get; }
        public abstract string XoredMac { get; }
        public abstract bool IsLowDevice { get; }
        public abstract DeviceQuality DeviceQuality { get; }
    }
}
