/*
 * Pins AmfDataStruct conversions. An int converts to a string and to true, a double truncates,
 * "2.5" gives 0 as an int but 2.5 as a float, and FromObject(1) is empty and false.
 */
using Interlace.Amf;
using Xunit;

namespace Game.Tests
{
    public class AmfDataStructTests
    {
        [Fact]
        public void ValuesConvertAsMessagesReadThem()
        {
            AmfDataStruct level = 7;
            Assert.Equal(7, (int)level);
            Assert.Equal("7", (string)level);
            Assert.True((bool)level);

            AmfDataStruct truncated = 2.9;
            Assert.Equal(2, (int)truncated);

            AmfDataStruct text = "2.5";
            Assert.Equal(0, (int)text);
            Assert.Equal(2.5f, (float)text);

            Assert.False((bool)AmfDataStruct.FromObject(1));
            Assert.Equal("Empty", AmfDataStruct.FromObject(1).ToString());
        }
    }
}
