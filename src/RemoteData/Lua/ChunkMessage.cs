/*
 * Describes one island chunk: an index, integer x/y/z coordinates, and two nested AMF objects
 * (chunk and rotation) that are kept unparsed. It is built either from a vector or by Deserialize,
 * and it is the element type that IslandChunksMessage reads into its chunks array.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class ChunkMessage : RemoteMessage
	{
		public int i;
		public int x;
		public int y;
		public int z;
		public AmfObject chunk;
		public AmfObject rotation;
		
		public ChunkMessage(
			int i, 
			AmfObject chunk, 
			AmfObject rotation,
			IIntVector3 vector)
		{
			this.i = i;
			this.chunk = chunk;
			this.rotation = rotation;
			// vector must not be null, since its X, Y and Z are read here and copied into separate
			// fields.
			this.x = vector.X;
			this.y = vector.Y;
			this.z = vector.Z;
		}

		public ChunkMessage() {}

		public override void Deserialize(AmfObject source, bool silent)
		{
			i = GetInt(source, "i", false);
			x = GetInt(source, "x", false);
			y = GetInt(source, "y", false);
			z = GetInt(source, "z", false);
			chunk = GetAmfObject(source, "chunk", false);
			rotation = GetAmfObject(source, "rotation", false);

			if (!silent)
				Log.Online(ToString());
		}

		/// <summary>
		/// chunk and rotation are left out of the log text; only the index and coordinates appear.
		/// </summary>
		public override string ToString()
		{
			return string.Format("ChunkMessage: i: {0}; x: {1}; y: {2}; z: {3};", i, x, y, z);
		}
	}
}
