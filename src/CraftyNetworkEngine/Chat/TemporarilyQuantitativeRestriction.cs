/*
 * Declares a chat-namespace class with no members, carrying no state or behaviour.
 */
namespace CraftyNetworkEngine.Chat
{
    public class TemporarilyQuantitativeRestriction
    {

    }

}
