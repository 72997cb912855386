using System.IO;

/// <summary>
/// The bytes a DataSerializable writes and reads back, in the same order.
/// </summary>
public class DataBuffer
{
    private readonly MemoryStream stream_ = new MemoryStream();

    public DataBuffer()
    {
        Writer = new BinaryWriter(stream_);
        Reader = new BinaryReader(stream_);
    }

    public BinaryWriter Writer { get; private set; }

    public BinaryReader Reader { get; private set; }
}
