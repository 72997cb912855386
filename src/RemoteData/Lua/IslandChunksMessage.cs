/*
 * Holds an island's chunk size and its chunks. Deserialize reads chunk_size and turns each element
 * of the chunks array into a ChunkMessage.
 */
using Interlace.Amf;
using SolleTo.Utils;

namespace RemoteData.Lua
{
	public class IslandChunksMessage : RemoteMessage
	{
		public int chunkSize;
		public ChunkMessage[] chunks;
		
		public IslandChunksMessage(
			int chunkSize, 
			ChunkMessage[] chunks)
		{
			this.chunkSize = chunkSize;
			this.chunks = chunks;
		}

		public IslandChunksMessage() {}

		public override void Deserialize(AmfObject source, bool silent)
		{
			chunkSize = GetInt(source, "chunk_size", false);
			chunks = GetArray<ChunkMessage>(source, "chunks", false);

			if (!silent)
				Log.Online(ToString());
		}

		public override string ToString()
		{
			// Each chunk's ToString is joined with newline-tab, so every chunk shows on its own
			// indented line.
			return string.Format("IslandChunksMessage: chunkSize: {0};\n chunks: {1}", chunkSize, ArrayUtils.ArrayToString(chunks, "\n\t"));
		}
	}
}
