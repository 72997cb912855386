/*
 * Checks the AMF codec by decoding hand-made bytes that use the string, trait and object reference
 * tables, and by a write-then-read round trip. In the round trip, an array holds the same object
 * twice. Values are read back through AmfDataStruct casts and Type checks.
 */
using Interlace.Amf;
using Xunit;

namespace Game.Tests
{
    public class AmfCodecTests
    {
        [Fact]
        public void ReadsHandMadeBytes()
        {
            byte[] bytes =
            {
                0x0A, 0x0B, 0x01,                               // dynamic anonymous object
                0x03, (byte)'a', 0x04, 0xFF, 0xFF, 0xFF, 0xFF,  // a: -1
                0x03, (byte)'s', 0x06, 0x05, (byte)'h', (byte)'i', // s: "hi"
                0x03, (byte)'t', 0x06, 0x04,                    // t: string reference 2 ("hi")
                0x07, (byte)'a', (byte)'r', (byte)'r',
                0x09, 0x05, 0x01, 0x02, 0x05, 0x3F, 0xF8, 0, 0, 0, 0, 0, 0, // arr: [false, 1.5]
                0x03, (byte)'o', 0x0A, 0x13, 0x01, 0x03, (byte)'x', 0x04, 0x05, // o: sealed {x: 5}
                0x03, (byte)'p', 0x0A, 0x05, 0x04, 0x81, 0x00,  // p: traits reference 1, {x: 128}
                0x03, (byte)'q', 0x0A, 0x04,                    // q: object reference 2 (o)
                0x03, (byte)'n', 0x01,                          // n: null
                0x01
            };

            AmfObject root = AmfReader.Read(bytes).AmfObjectValue;

            Assert.Equal(DataType.Int, root.Properties["a"].Type);
            Assert.Equal(-1, (int)root.Properties["a"]);
            // The string table fills in order of first appearance, property names included: a is
            // 0, s is 1 and hi is 2. Reference 2 therefore gives hi, while an off-by-one table
            // would give s.
            Assert.Equal("hi", (string)root.Properties["t"]);
            AmfArray arr = root.Properties["arr"];
            Assert.False((bool)arr.DenseElements[0]);
            Assert.Equal(1.5, (double)arr.DenseElements[1]);
            Assert.Equal(5, (int)root.Properties["o"].AmfObjectValue.Properties["x"]);
            // The byte 0x05 marks an inline object whose traits are reference 1, the sealed traits
            // of o (root's traits are 0). The bytes 0x81 0x00 decode as (1 << 7) | 0 = 128.
            Assert.Equal(128, (int)root.Properties["p"].AmfObjectValue.Properties["x"]);
            // The objects table holds root at 0, arr at 1 and o at 2, so reference 2 must return
            // the very same instance as o.
            Assert.Same(root.Properties["o"].AmfObjectValue, root.Properties["q"].AmfObjectValue);
            Assert.Equal(DataType.None, root.Properties["n"].Type);
        }

        [Fact]
        public void WrittenValuesReadBack()
        {
            var row = new AmfObject();
            row.Properties["id"] = 268435455;
            // 268435455 is the largest AMF3 29-bit integer and -268435456 the smallest. 268435456
            // is one past the top, so its Type is not asserted, only that the int cast returns it.
            row.Properties["big"] = 268435456;
            row.Properties["neg"] = -268435456;
            row.Properties["name"] = "sword";
            row.Properties["title"] = "sword";
            row.Properties["price"] = 12.25;
            row.Properties["on"] = true;
            var table = new AmfArray();
            table.DenseElements.Add(row);
            table.DenseElements.Add(row);
            table.AssociativeElements["extra"] = new AmfObject();
            table.AssociativeElements["extra"].AmfObjectValue.Properties["id"] = 3;

            AmfArray read = AmfReader.Read(AmfWriter.Write(table));

            AmfObject first = read.DenseElements[0];
            // The row added twice must come back as a single shared instance.
            Assert.Same(first, read.DenseElements[1].AmfObjectValue);
            Assert.Equal(DataType.Int, first.Properties["id"].Type);
            Assert.Equal(268435455, (int)first.Properties["id"]);
            Assert.Equal(268435456, (int)first.Properties["big"]);
            Assert.Equal(-268435456, (int)first.Properties["neg"]);
            Assert.Equal("sword", (string)first.Properties["title"]);
            Assert.Equal(12.25, (double)first.Properties["price"]);
            Assert.True((bool)first.Properties["on"]);
            Assert.Equal(3, (int)read.AssociativeElements["extra"].AmfObjectValue.Properties["id"]);
        }
    }
}
