/*
 * Loads game content tables and tuning constants into static fields that other code reads.
 * ContentMap.Deserialize first calls ContentKeys.Deserialize, then fills three single-record
 * settings objects through FillSettings and twenty int-keyed tables through ReadInt, and calls the
 * base class last. Each entry class overrides Deserialize to copy its columns with TryGetInt,
 * TryGetFloat or TryGetString, each with a fallback for a missing value. It sets intKey or
 * stringKey from its id and then calls base.Deserialize. Values are only as fresh as the last
 * ContentMap.Deserialize call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using SolleTo;
using SolleTo.Content;
using EvriNex.ShapeEngine;
namespace Content
{
    /// <summary>
    /// Holds every loaded table as a public static field, so all callers share one copy of the
    /// content state.
    /// </summary>
    public class ContentMap : ContentMapBase
    {
        /// <summary>
        /// The three settings objects hold one record each and are not keyed by id.
        /// </summary>
        public static ProjectSettingsEntries ProjectSettings;
        public static GameConstantsEntries GameConstants;
        public static ProjectPicturesEntries ProjectPictures;
        /// <summary>
        /// These fields have no initializer here, so reading them before Deserialize has assigned
        /// them gives null.
        /// </summary>
        public static Dictionary<int, InappsEntries> Inapps;
		public static Dictionary<int, SlotsKitsEntries> SlotsKits;
		public static Dictionary<int, ArtikulSkillsEntries> ArtikulSkills;
		public static Dictionary<int, CommonIslandsEntries> CommonIslands;
		public static Dictionary<int, CommonIslandObjectsEntries> CommonIslandObjects;
		public static Dictionary<int, CommonIslandCapturePointsEntries> CommonIslandCapturePoints;
		public static Dictionary<int, LocationsEntries> Locations;
		public static Dictionary<int, LocationObjectsEntries> LocationObjects;
		public static Dictionary<int, LocationPromptsEntries> LocationPrompts;
		public static Dictionary<int, LocationGroupsEntries> LocationGroups;
		public static Dictionary<int, WinstreakStagesEntries> WinstreakStages;
		public static Dictionary<int, SkyboxModelsEntries> SkyboxModels;
		public static Dictionary<int, WearExpLevelsEntries> WearExpLevels;
		public static Dictionary<int, ProjectilesEntries> Projectiles;
		public static Dictionary<int, GotchaEntries> Gotcha;
		public static Dictionary<int, SalesEntries> Sales;
		public static Dictionary<int, SaleInappsEntries> SaleInapps;
		public static Dictionary<int, StarterpacksEntries> Starterpacks;
		public static Dictionary<int, StarterpackInappsEntries> StarterpackInapps;

        /// <summary>
        /// Rebuilds all static tables; a second call replaces each field with a newly built object
        /// rather than merging into the old one.
        /// </summary>
        public override void Deserialize()
        {
            // Runs before any ContentKeys field is read below, so every FillSettings and ReadInt
            // call comes after it.
            ContentKeys.Deserialize();
			ProjectSettings = FillSettings<ProjectSettingsEntries>(ContentKeys.project_settings);
			GameConstants = FillSettings<GameConstantsEntries>(ContentKeys.game_constants);
			ProjectPictures = FillSettings<ProjectPicturesEntries>(ContentKeys.project_pictures);
			// Each ReadInt call builds a Dictionary keyed by int; the key is whatever intKey the
			// entry's own Deserialize set, usually its id column.
			Inapps = ReadInt<InappsEntries>(ContentKeys.inapps);
			SlotsKits = ReadInt<SlotsKitsEntries>(ContentKeys.slots_kits);
			ArtikulSkills = ReadInt<ArtikulSkillsEntries>(ContentKeys.artikul_skills);
			CommonIslands = ReadInt<CommonIslandsEntries>(ContentKeys.common_islands);
			CommonIslandObjects = ReadInt<CommonIslandObjectsEntries>(ContentKeys.common_island_objects);
			CommonIslandCapturePoints = ReadInt<CommonIslandCapturePointsEntries>(ContentKeys.common_island_capture_points);
			Locations = ReadInt<LocationsEntries>(ContentKeys.locations);
			LocationObjects = ReadInt<LocationObjectsEntries>(ContentKeys.location_objects);
			LocationPrompts = ReadInt<LocationPromptsEntries>(ContentKeys.location_prompts);
			LocationGroups = ReadInt<LocationGroupsEntries>(ContentKeys.location_groups);
			WinstreakStages = ReadInt<WinstreakStagesEntries>(ContentKeys.winstreak_stages);
			SkyboxModels = ReadInt<SkyboxModelsEntries>(ContentKeys.skybox_models);
			WearExpLevels = ReadInt<WearExpLevelsEntries>(ContentKeys.wear_exp_levels);
			Projectiles = ReadInt<ProjectilesEntries>(ContentKeys.projectiles);
			Gotcha = ReadInt<GotchaEntries>(ContentKeys.gotcha);
			Sales = ReadInt<SalesEntries>(ContentKeys.sales);
			SaleInapps = ReadInt<SaleInappsEntries>(ContentKeys.sale_inapps);
			Starterpacks = ReadInt<StarterpacksEntries>(ContentKeys.starterpacks);
			StarterpackInapps = ReadInt<StarterpackInappsEntries>(ContentKeys.starterpack_inapps);
            
		    // Called only after all tables are assigned, so the base step runs with the whole map
		    // filled.
		    base.Deserialize();
        }
    }
}

namespace Content
{
	/// <summary>
	/// The field initializers are the values before Deserialize runs; afterwards each field holds
	/// the content value or the fallback given to TryGet, which can differ from the initializer.
	/// </summary>
	public class GameConstantsEntries : SolleTo.Content.ContentItem
	{
		/// <summary>
		/// The int fields here are ids into other content tables or small counts and limits, as the
		/// code stores them; nothing in this class checks their range.
		/// </summary>
		public int   ADS_CHEST = 9;
		public int   ADS_CHEST_ARTIKUL_ID = 327;
		/// <summary>
		/// Fields marked Obsolete are still read from content in Deserialize, so they keep loading
		/// while other code stops using them.
		/// </summary>
		[System.ObsoleteAttribute]
		public int   ANIMATIONS_ID_HAND = 11;
		[System.ObsoleteAttribute]
		public int   ANIMATIONS_ID_HIDEVOXEL = 53;
		[System.ObsoleteAttribute]
		public int   ANIMATIONS_ID_MELEE = 9;
		[System.ObsoleteAttribute]
		public int   ANIMATIONS_ID_RUN = 5;
		public int   ASSASSINS_CHEST_ARTIKUL_ID = 303;
		[System.ObsoleteAttribute]
		public int   BLOOD_ARTIKUL_ID = 62;
		[System.ObsoleteAttribute]
		public int   ChatFontSize = 40;
		[System.ObsoleteAttribute]
		public int   ChatMaxLines = 15;
		[System.ObsoleteAttribute]
		public float ChatReconnectDelay = 5.0f;
		public int   CHEST = 6;
		public int   CRYSTAL_ARTIKUL_ID = 386;
		public int   DAILY_CHEST_ARTIKUL_ID = 482;
		public int   DOOR_LOBBY = 8;
		public int   FINISH_LEVEL_TASK = 5;
		public int   FIRST_REG_BONUS = 172;
		[System.ObsoleteAttribute]
		public string FIST_ICON = "content/artikul_large_icons/fist.png";
		public int   GOLD_PARTICLES = 54;
		public int   GRAVE_STONE_ID = 55;
		[System.ObsoleteAttribute]
		public int   HAND_ANCHOR_SUPPORT = 1;
		[System.ObsoleteAttribute]
		public int   HAND_ARTICUL_ID = 357;
		public int   INV_RECOMMENDED_CONSUMABLE_LIMIT = 10;
		public int   INV_RECOMMENDED_LEFT_CUPS_LIMIT = 15;
		public int   INV_RECOMMENDED_POWERMETER_CUPS_LIMIT = 10;
		public int   INV_RECOMMENDED_RIGHT_CUPS_LIMIT = 15;
		public int   LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE = 13;
		public int   LOCKED_LEVEL_MODEL = 18;
		public string PROJECT_PICTURES_CONTENT_PATH = "content/project_pictures/";
		public int   PROMPT_ARROW_MODEL = 50;
		public int   REWARD_CHEST_ID = 53;
		public int   RUN_ANIMATIONS_ID = 5;
		public int   SECOND_REG_BONUS = 173;
		public int   SECRET_CHEST = 7;
		public float SHOP_SKILL_HEADSHOT = 0.5f;
		public float SHOP_SKILL_SNIPER_ICON = 2.0f;
		public string SPECIAL_OFFER_ANDROID = "offer1";
		public string SPECIAL_OFFER_IOS = "offer1";
		public int   STAR_ARTIKUL_ID = 265;
		public int   STAR_NULL_ARTIKUL_ID = 274;
		public int   TROPHY = 4;
		/// <summary>
		/// TEAM_DELIMITER and TEAM_DELIMITER_RESPAWN are not read in Deserialize, so they always
		/// keep their initial values of 10 and 11.
		/// </summary>
		public int   TEAM_DELIMITER = 10;
		public int   TEAM_DELIMITER_RESPAWN = 11;
		public int   TUTORIAL_BUILDING_BLOCK = 937;
		public int   TUTORIAL_BUILDING_BLOCK_COUNT = 1;
		public int   TUTORIAL_ENABLED = 1;
		/// <summary>
		/// Position strings hold three numbers separated by semicolons, such as 55.43, 11.1 and
		/// 142.86, and are kept as raw text; this class does not parse them.
		/// </summary>
		public string TUTORIAL_ENEMY2_PLACE = "55.43;11.1;142.86";
		public int   TUTORIAL_ENEMY_HEALTH = 500;
		public int   TUTORIAL_ENEMY_MOB = 1;
		public string TUTORIAL_ENEMY_PLACE = "55.43;11.1;142.86";
		public int   TUTORIAL_ENEMY_SKIN = 87;
		public int   TUTORIAL_GRENADE = 964;
		public int   TUTORIAL_INGRIDIENT_ID = 3;
		public int   TUTORIAL_LEVEL_ID = 29;
		public int   TUTORIAL_RECIPIE_ID = 1;
		public int   TUTORIAL_USING_AID_COUNT = 5;
		public int   TUTORIAL_USING_GRENADE_COUNT = 2;
		public float TUTORIAL_USING_GRENADE_TIMEOUT = 1.0f;
		public int   TUTORIAL_USING_AID_MIN_HEALTH = 90;
		public int   TUTORIAL_WEAPON_1 = 963;
		public int   TUTORIAL_WEAPON_2 = 1012;
		public int   TUTORIAL_WEAPON_MELEE = 593;
		public string TUTORIAL_WEAPON_PLACE = "55.501;12.405;118.577";
		public int   TUTORIAL_WEAPON_RANGE = 466;
		public string TUTORIAL_WEAPON_RANGE_PLACE = "55.51;12.622;132.3";
		public int   UNCOMPLETED_LEVEL_MODEL = 19;
		public int   WEAPONE_TYPE_BOW = 3;
		public int   WEAPON_RELOAD_CHANGE_AMMO_LIMIT = 3;
		public int   TUTORIAL_CHANGE_WEAPON = 4;
        /// <summary>
        /// Has no initializer, so it is 0 until Deserialize runs; after that a missing key gives
        /// 3.5.
        /// </summary>
        public float AUTOAIM_SPEED;

		/// <summary>
		/// Each line reads one key and falls back to a literal when the key is missing; the order
		/// of lines does not matter, because no line reads another field.
		/// </summary>
		public override void Deserialize()
		{
			// The fallback here is 0, not the initializer 466, so a missing key makes
			// TUTORIAL_WEAPON_RANGE 0 after loading.
			TUTORIAL_WEAPON_RANGE = TryGetInt(ContentKeys.TUTORIAL_WEAPON_RANGE, 0);
			// A missing key gives an empty string here, not the initial position text.
			TUTORIAL_WEAPON_RANGE_PLACE = TryGetString(ContentKeys.TUTORIAL_WEAPON_RANGE_PLACE, "");
			ADS_CHEST = TryGetInt(ContentKeys.ADS_CHEST, 9);
			ADS_CHEST_ARTIKUL_ID = TryGetInt(ContentKeys.ADS_CHEST_ARTIKUL_ID, 327);
			ANIMATIONS_ID_HAND = TryGetInt(ContentKeys.ANIMATIONS_ID_HAND, 11);
			ANIMATIONS_ID_HIDEVOXEL = TryGetInt(ContentKeys.ANIMATIONS_ID_HIDEVOXEL, 53);
			ANIMATIONS_ID_MELEE = TryGetInt(ContentKeys.ANIMATIONS_ID_MELEE, 9);
			ANIMATIONS_ID_RUN = TryGetInt(ContentKeys.ANIMATIONS_ID_RUN, 5);
			ASSASSINS_CHEST_ARTIKUL_ID = TryGetInt(ContentKeys.ASSASSINS_CHEST_ARTIKUL_ID, 303);
			BLOOD_ARTIKUL_ID = TryGetInt(ContentKeys.BLOOD_ARTIKUL_ID, 62);
			ChatFontSize = TryGetInt(ContentKeys.ChatFontSize, 40);
			ChatMaxLines = TryGetInt(ContentKeys.ChatMaxLines, 15);
			// ChatReconnectDelay and the other float fields use TryGetFloat, so their fallbacks
			// are float literals.
			ChatReconnectDelay = TryGetFloat(ContentKeys.ChatReconnectDelay, 5.0f);
			CHEST = TryGetInt(ContentKeys.CHEST, 6);
			CRYSTAL_ARTIKUL_ID = TryGetInt(ContentKeys.CRYSTAL_ARTIKUL_ID, 386);
			DAILY_CHEST_ARTIKUL_ID = TryGetInt(ContentKeys.DAILY_CHEST_ARTIKUL_ID, 482);
			DOOR_LOBBY = TryGetInt(ContentKeys.DOOR_LOBBY, 8);
			FINISH_LEVEL_TASK = TryGetInt(ContentKeys.FINISH_LEVEL_TASK, 5);
			FIRST_REG_BONUS = TryGetInt(ContentKeys.FIRST_REG_BONUS, 172);
			FIST_ICON = TryGetString(ContentKeys.FIST_ICON, "content/artikul_large_icons/fist.png");
			GOLD_PARTICLES = TryGetInt(ContentKeys.GOLD_PARTICLES, 54);
			GRAVE_STONE_ID = TryGetInt(ContentKeys.GRAVE_STONE_ID, 55);
			HAND_ANCHOR_SUPPORT = TryGetInt(ContentKeys.HAND_ANCHOR_SUPPORT, 1);
			HAND_ARTICUL_ID = TryGetInt(ContentKeys.HAND_ARTICUL_ID, 357);
			INV_RECOMMENDED_CONSUMABLE_LIMIT = TryGetInt(ContentKeys.INV_RECOMMENDED_CONSUMABLE_LIMIT, 10);
			INV_RECOMMENDED_LEFT_CUPS_LIMIT = TryGetInt(ContentKeys.INV_RECOMMENDED_LEFT_CUPS_LIMIT, 15);
			INV_RECOMMENDED_POWERMETER_CUPS_LIMIT = TryGetInt(ContentKeys.INV_RECOMMENDED_POWERMETER_CUPS_LIMIT, 10);
			INV_RECOMMENDED_RIGHT_CUPS_LIMIT = TryGetInt(ContentKeys.INV_RECOMMENDED_RIGHT_CUPS_LIMIT, 15);
			LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE = TryGetInt(ContentKeys.LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE, 13);
			LOCKED_LEVEL_MODEL = TryGetInt(ContentKeys.LOCKED_LEVEL_MODEL, 18);
			PROJECT_PICTURES_CONTENT_PATH = TryGetString(ContentKeys.PROJECT_PICTURES_CONTENT_PATH, "content/project_pictures/");
			PROMPT_ARROW_MODEL = TryGetInt(ContentKeys.PROMPT_ARROW_MODEL, 50);
			REWARD_CHEST_ID = TryGetInt(ContentKeys.REWARD_CHEST_ID, 53);
			RUN_ANIMATIONS_ID = TryGetInt(ContentKeys.RUN_ANIMATIONS_ID, 5);
			SECOND_REG_BONUS = TryGetInt(ContentKeys.SECOND_REG_BONUS, 173);
			SECRET_CHEST = TryGetInt(ContentKeys.SECRET_CHEST, 7);
			SHOP_SKILL_HEADSHOT = TryGetFloat(ContentKeys.SHOP_SKILL_HEADSHOT, 0.5f);
			SHOP_SKILL_SNIPER_ICON = TryGetFloat(ContentKeys.SHOP_SKILL_SNIPER_ICON, 2.0f);
			SPECIAL_OFFER_ANDROID = TryGetString(ContentKeys.SPECIAL_OFFER_ANDROID, "offer1");
			SPECIAL_OFFER_IOS = TryGetString(ContentKeys.SPECIAL_OFFER_IOS, "offer1");
			STAR_ARTIKUL_ID = TryGetInt(ContentKeys.STAR_ARTIKUL_ID, 265);
			STAR_NULL_ARTIKUL_ID = TryGetInt(ContentKeys.STAR_NULL_ARTIKUL_ID, 274);
			TROPHY = TryGetInt(ContentKeys.TROPHY, 4);
			TUTORIAL_BUILDING_BLOCK = TryGetInt(ContentKeys.TUTORIAL_BUILDING_BLOCK, 937);
			TUTORIAL_BUILDING_BLOCK_COUNT = TryGetInt(ContentKeys.TUTORIAL_BUILDING_BLOCK_COUNT, 1);
			TUTORIAL_ENABLED = TryGetInt(ContentKeys.TUTORIAL_ENABLED, 1);
			TUTORIAL_ENEMY2_PLACE = TryGetString(ContentKeys.TUTORIAL_ENEMY2_PLACE, "55.43;11.1;142.86");
			TUTORIAL_ENEMY_HEALTH = TryGetInt(ContentKeys.TUTORIAL_ENEMY_HEALTH, 500);
			TUTORIAL_ENEMY_MOB = TryGetInt(ContentKeys.TUTORIAL_ENEMY_MOB, 1);
			TUTORIAL_ENEMY_PLACE = TryGetString(ContentKeys.TUTORIAL_ENEMY_PLACE, "55.43;11.1;142.86");
			TUTORIAL_ENEMY_SKIN = TryGetInt(ContentKeys.TUTORIAL_ENEMY_SKIN, 87);
			TUTORIAL_GRENADE = TryGetInt(ContentKeys.TUTORIAL_GRENADE, 964);
			TUTORIAL_INGRIDIENT_ID = TryGetInt(ContentKeys.TUTORIAL_INGRIDIENT_ID, 3);
			TUTORIAL_LEVEL_ID = TryGetInt(ContentKeys.TUTORIAL_LEVEL_ID, 29);
			TUTORIAL_RECIPIE_ID = TryGetInt(ContentKeys.TUTORIAL_RECIPIE_ID, 1);
			TUTORIAL_USING_AID_COUNT = TryGetInt(ContentKeys.TUTORIAL_USING_AID_COUNT, 5);
			TUTORIAL_USING_AID_MIN_HEALTH = TryGetInt(ContentKeys.TUTORIAL_USING_AID_MIN_HEALTH, 90);
			TUTORIAL_USING_GRENADE_COUNT = TryGetInt(ContentKeys.TUTORIAL_USING_GRENADE_COUNT, 2);
			TUTORIAL_USING_GRENADE_TIMEOUT = TryGetFloat(ContentKeys.TUTORIAL_USING_GRENADE_TIMEOUT, 1.0f);
			TUTORIAL_WEAPON_1 = TryGetInt(ContentKeys.TUTORIAL_WEAPON_1, 963);
			TUTORIAL_WEAPON_2 = TryGetInt(ContentKeys.TUTORIAL_WEAPON_2, 1012);
			TUTORIAL_WEAPON_MELEE = TryGetInt(ContentKeys.TUTORIAL_WEAPON_MELEE, 593);
			TUTORIAL_WEAPON_PLACE = TryGetString(ContentKeys.TUTORIAL_WEAPON_PLACE, "55.501;12.405;118.577");
			UNCOMPLETED_LEVEL_MODEL = TryGetInt(ContentKeys.UNCOMPLETED_LEVEL_MODEL, 19);
			WEAPONE_TYPE_BOW = TryGetInt(ContentKeys.WEAPONE_TYPE_BOW, 3);
			// The fallback is 5 while the initializer is 3, so the value before loading and a
			// missing key give different limits.
			WEAPON_RELOAD_CHANGE_AMMO_LIMIT = TryGetInt(ContentKeys.WEAPON_RELOAD_CHANGE_AMMO_LIMIT, 5);
			TUTORIAL_CHANGE_WEAPON = TryGetInt(ContentKeys.TUTORIAL_CHANGE_WEAPON, 4);
			// This key is the lower-case autoaim_speed, unlike the upper-case keys above.
			AUTOAIM_SPEED = TryGetFloat (ContentKeys.autoaim_speed, 3.5f);
			// The base call comes after every field is assigned.
			base.Deserialize ();
		}

	}
}

namespace Content
{
	/// <summary>
	/// Unlike the other entry classes, this one is keyed by a string id through stringKey rather
	/// than intKey.
	/// </summary>
	public class GameSettingsEntries : SolleTo.Content.ContentItem
	{
		public string id;
		public string value;

		public override void Deserialize()
		{
			// A missing id gives an empty string, so every such entry gets the same empty
			// stringKey.
			id = TryGetString(ContentKeys.id, "");
			// stringKey is set from id before base.Deserialize runs, so the key is ready when the
			// base step starts.
			stringKey = id;
			value = TryGetString(ContentKeys.value, "");
			base.Deserialize();
		}
	}
}

namespace Content
{
	/// <summary>
	/// Rows of the table ContentMap stores in Gotcha, keyed by id; every column falls back to 0 or
	/// an empty string.
	/// </summary>
	public class GotchaEntries : SolleTo.Content.ContentItem
	{
		public int id;
		public int ttl;
		public int money_type;
		public int money_cnt;
		public string bonus_ids;
		public int object_model_id;
		public int is_enabled;

		public override void Deserialize()
		{
			id = TryGetInt(ContentKeys.id, 0);
			// A row with no id gets intKey 0, so rows without ids share one key in the dictionary
			// ReadInt builds.
			intKey = id;
			ttl = TryGetInt(ContentKeys.ttl, 0);
			money_type = TryGetInt(ContentKeys.money_type, 0);
			money_cnt = TryGetInt(ContentKeys.money_cnt, 0);
			// bonus_ids is kept as one raw string; this class does not split it into separate ids.
			bonus_ids = TryGetString(ContentKeys.bonus_ids, "");
			object_model_id = TryGetInt(ContentKeys.object_model_id, 0);
			// is_enabled is an int flag, not a bool; a missing value gives 0.
			is_enabled = TryGetInt(ContentKeys.is_enabled, 0);
			base.Deserialize();
		}
	}
}

namespace Content
{
	/// <summary>
	/// Rows grouping locations, keyed by id; sort_val is a float, and a missing value falls back to
	/// 0.
	/// </summary>
	public class LocationGroupsEntries : SolleTo.Content.ContentItem
	{
		public int id;
		public string title;
		public float sort_val;

		public override void Deserialize()
		{
			id = TryGetInt(ContentKeys.id, 0);
			intKey = id;
			title = TryGetString(ContentKeys.title, "");
			// The int literal 0 is passed as the float fallback and becomes 0.0f.
			sort_val = TryGetFloat(ContentKeys.sort_val, 0);
			base.Deserialize();
		}
	}
}

namespace Content
{
	/// <summary>
	/// Inherits id and its other shape columns from ShapeInstanceEntries and adds a location link
	/// and a chest bonus id.
	/// </summary>
	public class LocationObjectsEntries : ShapeInstanceEntries
	{
		public int location_id;
		public int chest_bonus_id;

		public override void Deserialize()
		{
			// intKey is copied from the inherited id before this method reads anything and before
			// base.Deserialize runs, so the key is whatever id holds at this point.
			intKey = id;
			// location_id links the object to a row keyed the same way in ContentMap.Locations; 0
			// means the column was missing.
			location_id = TryGetInt(ContentKeys.location_id, 0);
			chest_bonus_id = TryGetInt(ContentKeys.chest_bonus_id, 0);
			base.Deserialize();
		}
	}
}

namespace Content
{
	/// <summary>
	/// Rows that pair a location with a prompt, keyed by their own id rather than by location_id,
	/// so one location can have many rows.
	/// </summary>
	public class LocationPromptsEntries : SolleTo.Content.ContentItem
	{
		public int id;
		public int location_id;
		public int prompt_id;

		public override void Deserialize()
		{
			id = TryGetInt(ContentKeys.id, 0);
			intKey = id;
			location_id = TryGetInt(ContentKeys.location_id, 0);
			prompt_id = TryGetInt(ContentKeys.prompt_id, 0);
			base.Deserialize();
		}
	}
}

namespace Content
{
	/// <summary>
	/// Holds two picture file names as single settings, not as a keyed table; the field
	/// initializers match the fallbacks in Deserialize.
	/// </summary>
	public class ProjectPicturesEntries : SolleTo.Content.ContentItem
	{
		public string RandomMapLargeIcon = "randomMapIcon.jpg";
		public string TutorialScreenImage = "TutorialScreen.png";

		public override void Deserialize()
		{
			// Only file names are stored here; the names are not joined to any folder path in this
			// class.
			RandomMapLargeIcon = TryGetString(ContentKeys.RandomMapLargeIcon, "randomMapIcon.jpg");
			TutorialScreenImage = TryGetString(ContentKeys.TutorialScreenImage, "TutorialScreen.png");
			base.Deserialize();
		}
	}
}
