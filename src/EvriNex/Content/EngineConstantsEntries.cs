/*
 * Holds engine-wide constants, mostly ints with a few strings and floats, and refreshes them from
 * content in Deserialize. Each int, float and string field has a literal default. Deserialize
 * reads the GameEngineContentKeys entry of the same name with the reader for the field's type,
 * passing a literal as the second argument. base.Deserialize is called after all the reads.
 */
namespace EvriNex.Content
{
	using SolleTo.Content;

	public class EngineConstantsEntries : ContentItem
	{
		/// <summary>
		/// ADS_CHEST, CHEST, SECRET_CHEST and TROPHY are small ints kept apart from the
		/// *_ARTIKUL_ID values such as ADS_CHEST_ARTIKUL_ID (327); each is read from its own key.
		/// </summary>
		public int ADS_CHEST = 9;
		public int ADS_CHEST_ARTIKUL_ID = 327;
		/// <summary>
		/// ANIMATIONS_ID_RUN and RUN_ANIMATIONS_ID both default to 5, but they are separate fields
		/// with separate keys, so content can give them different values.
		/// </summary>
		public int ANIMATIONS_ID_HAND = 11;
		public int ANIMATIONS_ID_MELEE = 9;
		public int ANIMATIONS_ID_RUN = 5;
		public int ASSASSINS_CHEST_ARTIKUL_ID = 303;
		public int BLOOD_ARTIKUL_ID = 62;
		public int CHEST = 6;
		public int CRYSTAL_ARTIKUL_ID = 386;
		public int DEFAULT_SKIN = 17;
		public int DOOR_LOBBY = 8;
		/// <summary>
		/// downloadAtlases is kept as an int with a default of 0 and is read like the other ints.
		/// </summary>
		public int downloadAtlases = 0;
		/// <summary>
		/// The ad settings come in _PAYING and _NOT_PAYING pairs, each read under its own key, so
		/// one group can change without touching the other.
		/// </summary>
		public int FIGHT_COUNT_FOR_START_SHOW_AD_NOT_PAYING = 2;
		public int FIGHT_COUNT_FOR_START_SHOW_AD_PAYING = 2;
		public int FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_NOT_PAYING = 3;
		public int FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_PAYING = 3;
		public int FINISH_LEVEL_TASK = 5;
		/// <summary>
		/// FIST_ICON and PROJECT_PICTURES_CONTENT_PATH are relative paths kept as strings. The
		/// latter ends in a slash, so appending a file name such as "a.png" gives
		/// "content/project_pictures/a.png".
		/// </summary>
		public string FIST_ICON = "content/artikul_large_icons/fist.png";
		public int GOLD_PARTICLES = 54;
		/// <summary>
		/// GRAVE_STONE_ID and HIDE_SKIN both default to 55 but come from separate keys.
		/// </summary>
		public int GRAVE_STONE_ID = 55;
		public int HAND_ANCHOR_SUPPORT = 1;
		public int HAND_ARTICUL_ID = 357;
		public ArtikulsEntries handArtikul;
		public int HIDE_SKIN = 55;
		public int LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE = 13;
		public int LOCKED_LEVEL_MODEL = 18;
		public int MAX_LEVEL_FOR_SHOW_AD_NOT_PAYING = 20;
		public int MAX_LEVEL_FOR_SHOW_AD_PAYING = 12;
		/// <summary>
		/// memoryRangeMin (512) and memoryRangeMax (4096), like viewRangeMin (100) and viewRangeMax
		/// (300), are read independently. Deserialize keeps no order between the two ends of a
		/// pair.
		/// </summary>
		public int memoryRangeMax = 4096;
		public int memoryRangeMin = 512;
		public int MIN_LEVEL_FOR_SHOW_AD_NOT_PAYING = 2;
		public int MIN_LEVEL_FOR_SHOW_AD_PAYING = 2;
		public int NEED_TO_SHOW_AD_CONTINUE_BUTTON_NOT_PAYING = 2;
		public int NEED_TO_SHOW_AD_CONTINUE_BUTTON_PAYING = 1;
		public int NEED_TO_SHOW_AD_HOME_BUTTON_NOT_PAYING = 2;
		public int NEED_TO_SHOW_AD_HOME_BUTTON_PAYING = 1;
		public int NEED_TO_SHOW_AD_NEXT_BUTTON_NOT_PAYING = 2;
		public int NEED_TO_SHOW_AD_NEXT_BUTTON_PAYING = 1;
		public int NEED_TO_SHOW_AD_NOT_PAYING = 2;
		public int NEED_TO_SHOW_AD_PAYING = 1;
		public int PAYMENT_STATUS_LIFE_TIME = 120;
		/// <summary>
		/// projectileAmountMax is an int and projectileDuration a float, so they go through
		/// TryGetInt and TryGetFloat respectively.
		/// </summary>
		public int projectileAmountMax = 50;
		public float projectileDuration = 0.01f;
		public string PROJECT_PICTURES_CONTENT_PATH = "content/project_pictures/";
		public int PROMPT_ARROW_MODEL = 50;
		public int rewardChestsMaxCount = 4;
		public int REWARD_CHEST_ID = 53;
		public int RUN_ANIMATIONS_ID = 5;
		public int SECRET_CHEST = 7;
		/// <summary>
		/// The Android and iOS special offers share the same default string but are read from
		/// separate keys.
		/// </summary>
		public string SPECIAL_OFFER_ANDROID = "offer1";
		public string SPECIAL_OFFER_IOS = "offer1";
		public int STAR_ARTIKUL_ID = 265;
		public int STAR_NULL_ARTIKUL_ID = 274;
		public int TROPHY = 4;
		public int TUTORIAL_ENEMY_HEALTH = 100;
		public int TUTORIAL_ENEMY_MOB = 1;
		/// <summary>
		/// TUTORIAL_ENEMY_PLACE and TUTORIAL_WEAPON_PLACE hold three semicolon-separated numbers
		/// with a dot as the decimal mark. They stay strings and are not split here.
		/// </summary>
		public string TUTORIAL_ENEMY_PLACE = "130.5;132;115";
		public int TUTORIAL_ENEMY_SKIN = 31;
		public int TUTORIAL_INGRIDIENT_ID = 3;
		public int TUTORIAL_LEVEL_ID = 29;
		public int TUTORIAL_RECIPIE_ID = 1;
		public int TUTORIAL_WEAPON = 333;
		public string TUTORIAL_WEAPON_PLACE = "130.5;132;126.5";
		public int UNCOMPLETED_LEVEL_MODEL = 19;
		public float viewRangeMax = 300f;
		public float viewRangeMin = 100f;
		public int WEAPONE_TYPE_BOW = 3;

		/// <summary>
		/// Replaces every int, float and string field from content. If a field's read line is
		/// removed, that field keeps its initializer after Deserialize.
		/// </summary>
		public override void Deserialize()
		{
			this.ADS_CHEST = this.TryGetInt(GameEngineContentKeys.ADS_CHEST, 9);
			this.ADS_CHEST_ARTIKUL_ID = this.TryGetInt(GameEngineContentKeys.ADS_CHEST_ARTIKUL_ID, 327);
			this.ANIMATIONS_ID_HAND = this.TryGetInt(GameEngineContentKeys.ANIMATIONS_ID_HAND, 11);
			this.ANIMATIONS_ID_MELEE = this.TryGetInt(GameEngineContentKeys.ANIMATIONS_ID_MELEE, 9);
			this.ANIMATIONS_ID_RUN = this.TryGetInt(GameEngineContentKeys.ANIMATIONS_ID_RUN, 5);
			this.ASSASSINS_CHEST_ARTIKUL_ID = this.TryGetInt(GameEngineContentKeys.ASSASSINS_CHEST_ARTIKUL_ID, 303);
			this.BLOOD_ARTIKUL_ID = this.TryGetInt(GameEngineContentKeys.BLOOD_ARTIKUL_ID, 62);
			this.CHEST = this.TryGetInt(GameEngineContentKeys.CHEST, 6);
			this.CRYSTAL_ARTIKUL_ID = this.TryGetInt(GameEngineContentKeys.CRYSTAL_ARTIKUL_ID, 386);
			this.DEFAULT_SKIN = this.TryGetInt(GameEngineContentKeys.DEFAULT_SKIN, 17);
			this.DOOR_LOBBY = this.TryGetInt(GameEngineContentKeys.DOOR_LOBBY, 8);
			this.downloadAtlases = this.TryGetInt(GameEngineContentKeys.downloadAtlases, 0);
			this.FINISH_LEVEL_TASK = this.TryGetInt(GameEngineContentKeys.FINISH_LEVEL_TASK, 5);
			this.FIST_ICON = this.TryGetString(GameEngineContentKeys.FIST_ICON, "content/artikul_large_icons/fist.png");
			this.GOLD_PARTICLES = this.TryGetInt(GameEngineContentKeys.GOLD_PARTICLES, 54);
			this.GRAVE_STONE_ID = this.TryGetInt(GameEngineContentKeys.GRAVE_STONE_ID, 55);
			this.HAND_ANCHOR_SUPPORT = this.TryGetInt(GameEngineContentKeys.HAND_ANCHOR_SUPPORT, 1);
			this.HAND_ARTICUL_ID = this.TryGetInt(GameEngineContentKeys.HAND_ARTICUL_ID, 357);
			this.HIDE_SKIN = this.TryGetInt(GameEngineContentKeys.HIDE_SKIN, 55);
			this.LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE = this.TryGetInt(GameEngineContentKeys.LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE, 13);
			this.LOCKED_LEVEL_MODEL = this.TryGetInt(GameEngineContentKeys.LOCKED_LEVEL_MODEL, 18);
			this.memoryRangeMax = this.TryGetInt(GameEngineContentKeys.memoryRangeMax, 4096);
			this.memoryRangeMin = this.TryGetInt(GameEngineContentKeys.memoryRangeMin, 512);
			this.projectileAmountMax = this.TryGetInt(GameEngineContentKeys.projectileAmountMax, 50);
			this.projectileDuration = this.TryGetFloat(GameEngineContentKeys.projectileDuration, 0.01f);
			this.PROJECT_PICTURES_CONTENT_PATH = this.TryGetString(GameEngineContentKeys.PROJECT_PICTURES_CONTENT_PATH, "content/project_pictures/");
			this.PROMPT_ARROW_MODEL = this.TryGetInt(GameEngineContentKeys.PROMPT_ARROW_MODEL, 50);
			this.rewardChestsMaxCount = this.TryGetInt(GameEngineContentKeys.rewardChestsMaxCount, 4);
			this.REWARD_CHEST_ID = this.TryGetInt(GameEngineContentKeys.REWARD_CHEST_ID, 53);
			this.RUN_ANIMATIONS_ID = this.TryGetInt(GameEngineContentKeys.RUN_ANIMATIONS_ID, 5);
			this.SECRET_CHEST = this.TryGetInt(GameEngineContentKeys.SECRET_CHEST, 7);
			this.SPECIAL_OFFER_ANDROID = this.TryGetString(GameEngineContentKeys.SPECIAL_OFFER_ANDROID, "offer1");
			this.SPECIAL_OFFER_IOS = this.TryGetString(GameEngineContentKeys.SPECIAL_OFFER_IOS, "offer1");
			this.STAR_ARTIKUL_ID = this.TryGetInt(GameEngineContentKeys.STAR_ARTIKUL_ID, 265);
			this.STAR_NULL_ARTIKUL_ID = this.TryGetInt(GameEngineContentKeys.STAR_NULL_ARTIKUL_ID, 274);
			this.TROPHY = this.TryGetInt(GameEngineContentKeys.TROPHY, 4);
			this.TUTORIAL_ENEMY_HEALTH = this.TryGetInt(GameEngineContentKeys.TUTORIAL_ENEMY_HEALTH, 100);
			this.TUTORIAL_ENEMY_MOB = this.TryGetInt(GameEngineContentKeys.TUTORIAL_ENEMY_MOB, 1);
			this.TUTORIAL_ENEMY_PLACE = this.TryGetString(GameEngineContentKeys.TUTORIAL_ENEMY_PLACE, "130.5;132;115");
			this.TUTORIAL_ENEMY_SKIN = this.TryGetInt(GameEngineContentKeys.TUTORIAL_ENEMY_SKIN, 31);
			this.TUTORIAL_INGRIDIENT_ID = this.TryGetInt(GameEngineContentKeys.TUTORIAL_INGRIDIENT_ID, 3);
			this.TUTORIAL_LEVEL_ID = this.TryGetInt(GameEngineContentKeys.TUTORIAL_LEVEL_ID, 29);
			this.TUTORIAL_RECIPIE_ID = this.TryGetInt(GameEngineContentKeys.TUTORIAL_RECIPIE_ID, 1);
			this.TUTORIAL_WEAPON = this.TryGetInt(GameEngineContentKeys.TUTORIAL_WEAPON, 333);
			this.TUTORIAL_WEAPON_PLACE = this.TryGetString(GameEngineContentKeys.TUTORIAL_WEAPON_PLACE, "130.5;132;126.5");
			this.UNCOMPLETED_LEVEL_MODEL = this.TryGetInt(GameEngineContentKeys.UNCOMPLETED_LEVEL_MODEL, 19);
			this.viewRangeMax = this.TryGetFloat(GameEngineContentKeys.viewRangeMax, 300f);
			this.viewRangeMin = this.TryGetFloat(GameEngineContentKeys.viewRangeMin, 100f);
			this.WEAPONE_TYPE_BOW = this.TryGetInt(GameEngineContentKeys.WEAPONE_TYPE_BOW, 3);
			// The ad and payment settings are read after the rest. Because each line reads only
			// its own key, this order has no effect on the values.
			this.FIGHT_COUNT_FOR_START_SHOW_AD_NOT_PAYING = this.TryGetInt(GameEngineContentKeys.FIGHT_COUNT_FOR_START_SHOW_AD_NOT_PAYING, 2);
			this.FIGHT_COUNT_FOR_START_SHOW_AD_PAYING = this.TryGetInt(GameEngineContentKeys.FIGHT_COUNT_FOR_START_SHOW_AD_PAYING, 2);
			this.FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_NOT_PAYING = this.TryGetInt(GameEngineContentKeys.FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_NOT_PAYING, 3);
			this.FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_PAYING = this.TryGetInt(GameEngineContentKeys.FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_PAYING, 3);
			this.MAX_LEVEL_FOR_SHOW_AD_NOT_PAYING = this.TryGetInt(GameEngineContentKeys.MAX_LEVEL_FOR_SHOW_AD_NOT_PAYING, 20);
			this.MAX_LEVEL_FOR_SHOW_AD_PAYING = this.TryGetInt(GameEngineContentKeys.MAX_LEVEL_FOR_SHOW_AD_PAYING, 15);
			this.MIN_LEVEL_FOR_SHOW_AD_NOT_PAYING = this.TryGetInt(GameEngineContentKeys.MIN_LEVEL_FOR_SHOW_AD_NOT_PAYING, 2);
			this.MIN_LEVEL_FOR_SHOW_AD_PAYING = this.TryGetInt(GameEngineContentKeys.MIN_LEVEL_FOR_SHOW_AD_PAYING, 2);
			this.NEED_TO_SHOW_AD_CONTINUE_BUTTON_NOT_PAYING = this.TryGetInt(GameEngineContentKeys.NEED_TO_SHOW_AD_CONTINUE_BUTTON_NOT_PAYING, 2);
			this.NEED_TO_SHOW_AD_CONTINUE_BUTTON_PAYING = this.TryGetInt(GameEngineContentKeys.NEED_TO_SHOW_AD_CONTINUE_BUTTON_PAYING, 1);
			this.NEED_TO_SHOW_AD_HOME_BUTTON_NOT_PAYING = this.TryGetInt(GameEngineContentKeys.NEED_TO_SHOW_AD_HOME_BUTTON_NOT_PAYING, 2);
			this.NEED_TO_SHOW_AD_HOME_BUTTON_PAYING = this.TryGetInt(GameEngineContentKeys.NEED_TO_SHOW_AD_HOME_BUTTON_PAYING, 1);
			this.NEED_TO_SHOW_AD_NEXT_BUTTON_NOT_PAYING = this.TryGetInt(GameEngineContentKeys.NEED_TO_SHOW_AD_NEXT_BUTTON_NOT_PAYING, 2);
			this.NEED_TO_SHOW_AD_NEXT_BUTTON_PAYING = this.TryGetInt(GameEngineContentKeys.NEED_TO_SHOW_AD_NEXT_BUTTON_PAYING, 1);
			this.NEED_TO_SHOW_AD_NOT_PAYING = this.TryGetInt(GameEngineContentKeys.NEED_TO_SHOW_AD_NOT_PAYING, 2);
			this.NEED_TO_SHOW_AD_PAYING = this.TryGetInt(GameEngineContentKeys.NEED_TO_SHOW_AD_PAYING, 1);
			this.PAYMENT_STATUS_LIFE_TIME = this.TryGetInt(GameEngineContentKeys.PAYMENT_STATUS_LIFE_TIME, 120);
			// Runs after all the reads above, so the base step sees the refreshed fields.
			base.Deserialize();
		}
	}
}
