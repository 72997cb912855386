namespace Interlace.Amf.Extended
{
    /// <summary>
    /// Voxel diffs travel as an AMF string with one byte per character (0 to 255).
    /// </summary>
    public static class OptAmfVoxelDiffs
    {
        public static byte[] GetData(string byteString)
        {
            byte[] data = new byte[byteString.Length];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)byteString[i];
            }
            return data;
        }
    }
}
