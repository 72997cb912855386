/*
 * Device form factor; the base ISystemInfo reports Handheld on mobile builds and Desktop
 * otherwise.
 */
namespace engine.system
{
    public enum DeviceType
    {
        Desktop,
        Handheld
    }
}
