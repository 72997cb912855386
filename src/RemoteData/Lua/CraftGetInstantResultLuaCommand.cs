/*
 * Builds the request for an instant craft result. The recipe, item and count values come from the
 * constructor, and the optional slot and building values come from public fields. Both sets are
 * written into the payload together with the shared header fields.
 */
using Interlace.Amf;

namespace RemoteData.Lua
{
	public class CraftGetInstantResultLuaCommand : RemoteLuaCommand
	{
		private int artikulId;
		private int recipeId;

		private int count;
		private int craftCount;
	
		/// <summary>
		/// These two optional targets are public and not set by the constructor. Assign them before
		/// calling Serialize; a null value leaves its key out of the payload.
		/// </summary>
		public string slotId = null;
		public string buildingRef = null;

		public CraftGetInstantResultLuaCommand (int artikulId, int recipeId, int count, int craftCount)
		{
			this.artikulId = artikulId;
			this.recipeId = recipeId;
			this.count = count;
			this.craftCount = craftCount;

			cmd = "craft_get_instant_result";
		}

		public override AmfObject Serialize (bool silent = false)
		{
			// This starts from a fresh AmfObject instead of GetAmfObject, so the result holds only
			// the keys written below.
			AmfObject result = new AmfObject ();

			result.Properties ["artikul_id"] = artikulId;
			result.Properties ["recipe_id"] = recipeId;
			result.Properties ["cnt"] = count;
			result.Properties ["craft_cnt"] = craftCount;
			
			if (slotId != null)
				result.Properties ["slot_id"] = slotId;
			
			if (buildingRef != null)
				result.Properties ["building_ref"] = buildingRef;
			
			result.Properties ["cmd"] = cmd;
			result.Properties ["ts"] = ts;
			result.Properties ["sig"] = sig;
			result.Properties ["user_id"] = userId;
			result.Properties ["pers_id"] = persId;
			result.Properties ["sid"] = sid;
			
			if (!silent) 
				Log.Online (ToString ());
			
			return result;
		}

		public override string ToString ()
		{
			// string.Format prints a null slotId or buildingRef as an empty string, so unset
			// targets show as blanks.
			return string.Format ("CraftGetInstantResultLuaCommand: artikulId: {0}; recipeId: {1}; count: {2}; craftCount: {3}; slotId: {4}; buildingRef: {5};", artikulId, recipeId, count, craftCount, slotId, buildingRef);
		}
	}
}
