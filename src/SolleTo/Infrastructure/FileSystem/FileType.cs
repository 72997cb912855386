namespace SolleTo.Infrastructure.FileSystem
{
    /// <summary>
    /// What a loaded file becomes in its FileHolder.
    /// </summary>
    public enum FileType
    {
        Text,
        Texture,
        Bytes,
        AmfArray,
        Bundle,
        Zip
    }
}
