using System.Collections.Generic;
using System.IO;

namespace CraftyNetworkEngine
{
    public class ReadChunkByteString
    {
        public static Dictionary<int, VoxelValueRotation> valuesCache = new Dictionary<int, VoxelValueRotation>();

        // Values are: 1 byte for type, 2 bytes for index, 2 bytes for the value
        public static void ReadValues(string byteString)
        {
            byte[] bytes = Interlace.Amf.Extended.OptAmfVoxelDiffs.GetData(byteString);

            // Create a binary reader to read the byte array
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));

            // The loop counter only bounds how many records are read, in steps of the 5-byte
            // record size; the reader itself moves the position. A length that is not a multiple
            // of 5 makes the last ReadUInt16 throw EndOfStreamException.
            for (int i = 0; i < bytes.Length; i = i + 5)
            {
                reader.ReadByte(); // read the type
                // BinaryReader reads little-endian, so bytes 0x01 0x02 give index 513.
                ushort index = reader.ReadUInt16(); // read 2 bytes (index)
                // Cache key is the 16-bit index, so a repeated index in one string overwrites the
                // earlier value. Rotation from ReadRotation on the same entry is kept.
                VoxelValueRotation voxelValueRotation = valuesCache.GetOrSet(index); // Get from cache or create and set to cache
                voxelValueRotation.value = reader.ReadUInt16(); // read 2 bytes (value)
                voxelValueRotation.index3D = index;
            }
        }

        // Rotation is: 1 byte for type, 2 bytes for index, 1 byte for the value
        public static void ReadRotation(string byteString)
        {
            byte[] bytes = Interlace.Amf.Extended.OptAmfVoxelDiffs.GetData(byteString);

            // Create a binary reader to read the byte array
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));

            // Same pattern as ReadValues with 4-byte records. A trailing partial record throws
            // EndOfStreamException.
            for (int i = 0; i < bytes.Length; i = i + 4)
            {
                reader.ReadByte(); // read the type
                ushort index = reader.ReadUInt16(); // read 2 bytes (index)
                VoxelValueRotation voxelValueRotation = valuesCache.GetOrSet(index); // Get from cache or create and set to cache
                voxelValueRotation.rotation = reader.ReadByte(); // read 1 byte (value)
                voxelValueRotation.index3D = index;
            }
        }
    }
}
