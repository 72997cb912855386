/*
 * Round-trips remote data through the AMF3 writer and reader. One test serializes a command as the
 * server would receive it; the other reads a reply the way the client would. Reading the bytes
 * back checks the wire form rather than the in-memory objects.
 */
using Interlace.Amf;
using RemoteData;
using RemoteData.Lua;
using SolleTo.Utils;
using Xunit;

namespace Game.Tests
{
    public class RemoteDataTests
    {
        [Fact]
        public void CommandGoesOutAsAmf3()
        {
            SlotSelectLuaCommand command = new SlotSelectLuaCommand("belt_2");

            // Serialize(true) builds the outgoing object, which is written as AMF3 and read back
            // as an AmfObject.
            AmfObject sent = AmfReader.Read(AmfWriter.Write(command.Serialize(true))).AmfObjectValue;

            Assert.Equal("slot_select", (string)sent.Properties["cmd"]);
            Assert.Equal("belt_2", (string)sent.Properties["slot_id"]);
            Assert.Equal(command.ts, (int)sent.Properties["ts"]);
            // The signature is the MD5 of the command name followed by the same timestamp sent in
            // "ts".
            Assert.Equal(Hashing.CreateMD5("slot_select" + command.ts), (string)sent.Properties["sig"]);
            // Only the presence of "sid" is checked, because its value depends on the session.
            Assert.True(sent.Properties.ContainsKey("sid"));
        }

        [Fact]
        public void ReplyIsReadFromAmf3()
        {
            AmfObject reply = new AmfObject();
            reply.Properties["key"] = "kit1_belt_0";
            reply.Properties["kit_id"] = 1;
            reply.Properties["slot_id"] = "belt_0";
            reply.Properties["artikul_id"] = 1203;
            reply.Properties["cnt"] = 30;
            AmfObject received = AmfReader.Read(AmfWriter.Write(reply)).AmfObjectValue;

            SlotKitMessage message = RemoteMessage.Read<SlotKitMessage>(received);

            Assert.Equal("belt_0", message.slotId);
            Assert.Equal(1203, message.artikulId);
            Assert.Equal(30, message.count);
            // The reply carries no "wear", so the field keeps its default of 0.
            Assert.Equal(0, message.wear);

            // With "artikul_id" removed, TryRead returns false instead of producing a message.
            received.Properties.Remove("artikul_id");
            Assert.False(RemoteMessage.TryRead(received, out message));
        }
    }
}
