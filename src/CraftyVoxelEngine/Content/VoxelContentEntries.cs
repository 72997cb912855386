/*
 * Each class copies one content row into typed public fields. Its Deserialize reads values using
 * the key strings held in VoxelContentKeys, falling back to 0 or an empty string when a value is
 * absent. It then copies id into the inherited intKey and calls the base Deserialize last.
 * VoxelContentKeys.Deserialize must already have filled those key strings. Three of the classes
 * also build a content path by putting a folder string from the same key table in front of their
 * bundle or filename.
 */
using SolleTo.Content;

namespace CraftyVoxelEngine.Content
{
	public class AtlasesEntries : ContentItem
	{
		public int id;

		public string title;

		public string bundle;

		public AtlasesEntries()
		{
		}

		public string GetFullBundlePath()
		{
			// With bundle "terrain" this returns "content/atlases/terrain"; an empty bundle
			// returns the bare folder prefix.
			return VoxelContentKeys.GetFullBundlePath4 + bundle;
		}

		public override void Deserialize()
		{
			id = TryGetInt(VoxelContentKeys.id, 0);
			// intKey always takes the same value as id, so every row without an id shares key 0.
			intKey = id;
			title = TryGetString(VoxelContentKeys.title, string.Empty);
			bundle = TryGetString(VoxelContentKeys.bundle, string.Empty);
			base.Deserialize();
		}
	}

	public class DurabilityTypesEntries : ContentItem
	{
		public int id;

		public string title;

		public int dig_sound_group_id;

		public int move_sound_group_id;

		public DurabilityTypesEntries()
		{
		}

		public override void Deserialize()
		{
			id = TryGetInt(VoxelContentKeys.id, 0);
			intKey = id;
			title = TryGetString(VoxelContentKeys.title, string.Empty);
			dig_sound_group_id = TryGetInt(VoxelContentKeys.dig_sound_group_id, 0);
			move_sound_group_id = TryGetInt(VoxelContentKeys.move_sound_group_id, 0);
			base.Deserialize();
		}
	}

	public class TexturesEntries : ContentItem
	{
		public int id;

		public string title;

		public string filename;

		public int flags;

		public TexturesEntries()
		{
		}

		public string GetFullnamePath()
		{
			// Works like AtlasesEntries.GetFullBundlePath but uses the textures prefix, so
			// filename "stone.png" gives "content/textures/stone.png".
			return VoxelContentKeys.GetFullnamePath16 + filename;
		}

		public override void Deserialize()
		{
			id = TryGetInt(VoxelContentKeys.id, 0);
			intKey = id;
			title = TryGetString(VoxelContentKeys.title, string.Empty);
			filename = TryGetString(VoxelContentKeys.filename, string.Empty);
			flags = TryGetInt(VoxelContentKeys.flags, 0);
			base.Deserialize();
		}
	}

	/// <summary>
	/// Holds a name/value pair as two strings; value is kept raw and is not parsed into a number or
	/// flag here.
	/// </summary>
	public class VoxelLogicSettingsEntries : ContentItem
	{
		public int id;

		public string name;

		public string value;

		public VoxelLogicSettingsEntries()
		{
		}

		public override void Deserialize()
		{
			id = TryGetInt(VoxelContentKeys.id, 0);
			intKey = id;
			name = TryGetString(VoxelContentKeys.name, string.Empty);
			value = TryGetString(VoxelContentKeys.value, string.Empty);
			base.Deserialize();
		}
	}

	public class VoxelModelsEntries : ContentItem
	{
		public int id;

		public string title;

		public string filename;

		public float scale_in_hand;

		public int flags;

		public VoxelModelsEntries()
		{
		}

		public string GetFullnamePath()
		{
			// Same joining rule as the other path methods, with the voxel_models folder as prefix.
			return VoxelContentKeys.GetFullnamePath17 + filename;
		}

		public override void Deserialize()
		{
			id = TryGetInt(VoxelContentKeys.id, 0);
			intKey = id;
			title = TryGetString(VoxelContentKeys.title, string.Empty);
			filename = TryGetString(VoxelContentKeys.filename, string.Empty);
			// scale_in_hand is the only float field in these classes, and it defaults to 0.0 when
			// the row lacks it.
			scale_in_hand = TryGetFloat(VoxelContentKeys.scale_in_hand, 0.0f);
			flags = TryGetInt(VoxelContentKeys.flags, 0);
			base.Deserialize();
		}
	}

	/// <summary>
	/// Same name/value layout as VoxelLogicSettingsEntries, read with the same two keys.
	/// </summary>
	public class VoxelOptionsEntries : ContentItem
	{
		public int id;

		public string name;

		public string value;

		public VoxelOptionsEntries()
		{
		}

		public override void Deserialize()
		{
			id = TryGetInt(VoxelContentKeys.id, 0);
			intKey = id;
			name = TryGetString(VoxelContentKeys.name, string.Empty);
			value = TryGetString(VoxelContentKeys.value, string.Empty);
			base.Deserialize();
		}
	}

	public class VoxelTexturesEntries : ContentItem
	{
		public int id;

		/// <summary>
		/// voxel_id and texture_id are stored as plain numbers; nothing here checks that they point
		/// at existing voxel or texture rows.
		/// </summary>
		public int voxel_id;

		public int texture_num;

		public int texture_id;

		public int side;

		public VoxelTexturesEntries()
		{
		}

		public override void Deserialize()
		{
			id = TryGetInt(VoxelContentKeys.id, 0);
			intKey = id;
			voxel_id = TryGetInt(VoxelContentKeys.voxel_id, 0);
			texture_num = TryGetInt(VoxelContentKeys.texture_num, 0);
			texture_id = TryGetInt(VoxelContentKeys.texture_id, 0);
			side = TryGetInt(VoxelContentKeys.side, 0);
			base.Deserialize();
		}
	}
}
