/*
 * Lists the three AMF3 trait kinds; the reader rejects externalizable objects.
 */
namespace Interlace.Amf
{
    public enum AmfTraitsKind
    {
        Static,
        Dynamic,
        Externalizable
    }
}
