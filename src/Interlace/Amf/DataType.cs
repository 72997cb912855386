namespace Interlace.Amf
{
    /// <summary>
    /// The tag of an AmfDataStruct: which of its fields holds the value.
    /// </summary>
    public enum DataType
    {
        None,
        Bool,
        Int,
        Double,
        String,
        Array,
        Object
    }
}
