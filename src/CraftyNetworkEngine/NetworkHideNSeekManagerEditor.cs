/*
 * Declares an empty singleton with no fields, handlers or overrides.
 */
namespace CraftyNetworkEngine
{
    public class NetworkHideNSeekManagerEditor : Singleton
    {
    }
}
