/*
 * Three device quality levels, from Low to High, as reported by ISystemInfo.
 */
namespace engine.system
{
    public enum DeviceQuality
    {
        Low,
        Middle,
        High
    }
}
