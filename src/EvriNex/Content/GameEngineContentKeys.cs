/*
 * Holds a process-wide table of string keys and content folder paths that the rest of the program
 * reads through public static fields. The fields start out null and get their text only when
 * Deserialize runs, so that call must come before anything reads a key or builds a path.
 * Deserialize writes plain literals and reads no input, so calling it again writes the same values
 * back. Most keys are identical to their field names. The few that differ are noted where they are
 * assigned.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace EvriNex.Content
{
	/// <summary>
	/// The class has no instance members, so creating an instance gives access to nothing; every
	/// value lives in a static field shared by the whole program. None of the fields is const or
	/// readonly. Code anywhere can overwrite a key after Deserialize runs, and the new value is
	/// what every later reader sees.
	/// </summary>
	public class GameEngineContentKeys
	{
		#region constants

		/// <summary>
		/// Fills the static fields declared further down from literals written directly in this
		/// body; it takes no parameters, returns nothing, and touches no other state. It has no
		/// guard against being called twice, which does no harm because each run assigns identical
		/// text. Before the first call, each field still holds the default null.
		/// </summary>
		[Beebyte.Obfuscator.ObfuscateLiterals]
		public static void Deserialize()
		{
			// These two keys equal their field names. The font_atlases value also matches the
			// folder segment of GetFullFontAtlasBundlePath below: "content/" + font_atlases + "/"
			// gives "content/font_atlases/".
			materials = "materials";
			font_atlases = "font_atlases";

			// The three death_* keys and disable below are declared in the block of table-name
			// fields, next to materials and font_atlases.
			death_animation_type = "death_animation_type";
			death_material_id = "death_material_id";
			death_fx_id = "death_fx_id";

			disable = "disable";

            // All thirteen path fields are assigned in this block, and every value ends with a
            // slash. Appending a name to a path is therefore enough to form a file path, e.g.
            // GetFullFxAtlasBundlePath + "abc" is "content/atlases_fx/abc". If Deserialize has not
            // run yet, C# treats the null path as empty in concatenation, so the same expression
            // yields just "abc".
            GetFullFontAtlasBundlePath = "content/font_atlases/";
            // The folder name here, "atlases_fx", is the same text later given to fx_atlases. The
            // field name puts the words in the opposite order from the value, and for any lookup
            // the value is what counts.
            GetFullFxAtlasBundlePath = "content/atlases_fx/";
            // Several paths are "content/" plus the value of a table-name key plus a slash. With
            // animations = "animations", "content/" + animations + "/" equals GetFullBundlePath6;
            // the same holds for artikul_models, fx, mobs and skins below.
            GetFullBundlePath6 = "content/animations/";

            // The icon path and the two large-icon paths below point at three separate folders.
            // Code choosing between icon, large_icon and large_icon_preview values would pair each
            // with its matching folder field.
            GetFullIconPath7 = "content/artikul_icons/";

            GetFullLargeIconPath8 = "content/artikul_large_icons/";
            GetFullLargeIconPreviewPath9 = "content/artikul_large_icons_preview/";
            // The value "content/artikul_models/" uses the same text as the artikul_models table
            // key assigned further down.
            GetFullBundlePath10 = "content/artikul_models/";

            // The numbered suffixes skip 11, 14, 15 and 16. The numbers are just part of the names
            // and are not indices into anything in this code.
            GetFullBundlePath12 = "content/fx/";

            GetFullBundlePath13 = "content/mobs/";

            // Three fields, GetFullPicturePath17, GetFullPreviewPicturePath18 and
            // GetFullBundlePath20, all receive "content/skins/". Changing one literal moves only
            // the readers of that one field. The other two keep pointing at the old folder.
            GetFullPicturePath17 = "content/skins/";
            GetFullPreviewPicturePath18 = "content/skins/";
            GetFullLargeIconPreviewPath19 = "content/skin_large_icons_preview/";
			GetFullBundlePath20 = "content/skins/";

			// This block covers the fields declared in the game settings region, in alphabetical
			// order by value. Each value equals its field name, so a setting read by key can be
			// found in data by searching for the field name.
			backpackCraftSize = "backpackCraftSize";
			backpackSize = "backpackSize";
			cameraFOVGame = "cameraFOVGame";
			cameraFOVLobby = "cameraFOVLobby";
			clickDistanceTreshold = "clickDistanceTreshold";
			clickTimeTreshold = "clickTimeTreshold";
			CloudsHeight = "CloudsHeight";
			commonslandZip = "commonslandZip";
			dayLength = "dayLength";
			dayShift = "dayShift";
			// The DurabilityType_* keys here and the durabilityType* keys further down are
			// separate fields with separate text. They differ in case and in the underscore, so
			// code reading one set never gets the other set's value.
			DurabilityType_Axe = "DurabilityType_Axe";
			DurabilityType_Picksxe = "DurabilityType_Picksxe";
			DurabilityType_Shovel = "DurabilityType_Shovel";
			energyMax = "energyMax";
			energyRefillTime = "energyRefillTime";
			errorBlock = "errorBlock";
			errorTexture = "errorTexture";
			fogColor = "fogColor";
			fogLinearEnd = "fogLinearEnd";
			fogLinearStart = "fogLinearStart";
			gravity = "gravity";
			// HelpURL and InteractionDistance begin with a capital letter while lowercase
			// interactionDistance and lootItemSize exist further down. Field and value differ only
			// in case, so both spellings must be kept wherever a lookup matches the text exactly.
			HelpURL = "HelpURL";
			InteractionDistance = "InteractionDistance";
			interactionMeleeCombatDistance = "interactionMeleeCombatDistance";
			LandingSoundMinimalHeight = "LandingSoundMinimalHeight";
			// LootItemSize is declared in the table-name block, not among the game settings it
			// sits between here. The order of assignments inside Deserialize has no effect, since
			// no assignment reads another field.
			LootItemSize = "LootItemSize";
			MessageLimitCount = "MessageLimitCount";
			MessageLimitTime = "MessageLimitTime";
			Message_UseThat_DeltaHit = "Message_UseThat_DeltaHit";
			OneLifePriceInCrystals = "OneLifePriceInCrystals";
			panelSize = "panelSize";
			pingTimeInterval = "pingTimeInterval";
			playerCameraHeight = "playerCameraHeight";
			playerFallSpeed = "playerFallSpeed";
			playerHeight = "playerHeight";
			playerInAirMoveRatio = "playerInAirMoveRatio";
			playerJumpHeight = "playerJumpHeight";
			playerMaxFallSpeed = "playerMaxFallSpeed";
			playerMoveSpeed = "playerMoveSpeed";
			playerRadius = "playerRadius";
			privateIslandZip = "privateIslandZip";
			PromptsCountInPack = "PromptsCountInPack";
			PromptsPriceInCrystals = "PromptsPriceInCrystals";
			RateBonus = "RateBonus";
			RateLevel = "RateLevel";
			RateStars = "RateStars";
			RateURL = "RateURL";
			RateURLAppStore = "RateURLAppStore";
			serverUnityVersion = "serverUnityVersion";
			socialFbUrl = "socialFbUrl";
			socialVkUrl = "socialVkUrl";
			// The Sound_* keys here and the camelCase sound keys assigned later (clickGroup,
			// musicVolume, openChest and so on) are different strings. Reading Sound_MusicVolume
			// yields "Sound_MusicVolume", never "musicVolume".
			Sound_CastleSound = "Sound_CastleSound";
			Sound_ClickGroup = "Sound_ClickGroup";
			Sound_Damage = "Sound_Damage";
			Sound_Death = "Sound_Death";
			Sound_DesertSound = "Sound_DesertSound";
			Sound_EffectsVolume = "Sound_EffectsVolume";
			// The literal keeps the "Langing" spelling of its field. Editing a literal changes the
			// value every reader receives, while renaming a field would leave the value intact.
			Sound_LangingGroup = "Sound_LangingGroup";
			Sound_MusicSwitchDelay = "Sound_MusicSwitchDelay";
			Sound_MusicVolume = "Sound_MusicVolume";
			Sound_ObjectChange = "Sound_ObjectChange";
			Sound_ObjectDropChange = "Sound_ObjectDropChange";
			Sound_ObjectDropToSlot = "Sound_ObjectDropToSlot";
			Sound_ObjectTakeFromSlot = "Sound_ObjectTakeFromSlot";
			Sound_OpenChest = "Sound_OpenChest";
			Sound_StepDistance = "Sound_StepDistance";
			Sound_WindowCloseGroup = "Sound_WindowCloseGroup";
			Sound_WindowOpenGroup = "Sound_WindowOpenGroup";
			spawnPosition = "spawnPosition";
			spawnRotation = "spawnRotation";
			startingCrystalsCount = "startingCrystalsCount";
			startingPromptsCount = "startingPromptsCount";
			storageSize = "storageSize";
			targetDistanceMax = "targetDistanceMax";
			targetDistanceMin = "targetDistanceMin";
			timeToSaveInterval = "timeToSaveInterval";
			visibilityDistanceMax = "visibilityDistanceMax";
			visibilityDistanceStart = "visibilityDistanceStart";
			voxelAtlasBundle = "voxelAtlasBundle";
			voxelAtlasBundleAndroid = "voxelAtlasBundleAndroid";
			voxelHandDamage = "voxelHandDamage";
			voxelNonInstrumentDamage = "voxelNonInstrumentDamage";
			workbenchCraftSize = "workbenchCraftSize";
			// This block covers the fields in the server constants region, followed by the server
			// player constants from aimRectHeight on. All of these are camelCase and distinct from
			// the similarly named capitalised or prefixed game-setting keys above.
			durabilityMinimumMargin = "durabilityMinimumMargin";
			durabilityTypeAxe = "durabilityTypeAxe";
			durabilityTypePicksxe = "durabilityTypePicksxe";
			durabilityTypeShovel = "durabilityTypeShovel";
			interactionDistance = "interactionDistance";
			lootItemGravity = "lootItemGravity";
			lootItemSize = "lootItemSize";
			messageUseThatDeltaHit = "messageUseThatDeltaHit";
			slotSize = "slotSize";
			slotSizeBackpack = "slotSizeBackpack";
			slotSizeBackpackCraft = "slotSizeBackpackCraft";
			slotSizeBelt = "slotSizeBelt";
			slotSizeStorage = "slotSizeStorage";
			slotSizeWorkbenchCraft = "slotSizeWorkbenchCraft";
			aimRectHeight = "aimRectHeight";
			aimRectWidth = "aimRectWidth";
			autoJumpDelay = "autoJumpDelay";
			autoJumpResetDelay = "autoJumpResetDelay";
			bodyHeight = "bodyHeight";
			bodyRadius = "bodyRadius";
			cameraHeight = "cameraHeight";
			criticalFallHeight = "criticalFallHeight";
			fallSpeed = "fallSpeed";
			fallSpeedMax = "fallSpeedMax";
			inAirMoveRatio = "inAirMoveRatio";
			jumpHeight = "jumpHeight";
			moveSpeedAside = "moveSpeedAside";
			moveSpeedBackward = "moveSpeedBackward";
			moveSpeedForward = "moveSpeedForward";
			sprintSpeedForward = "sprintSpeedForward";
			// ambientCastle and ambientDesert are declared in the table-name block, while the
			// sound keys that follow belong to the block with the uppercase identifiers.
			// CombatSoundDistance is the only field of the server sound region.
			ambientCastle = "ambientCastle";
			ambientDesert = "ambientDesert";
			battleDefeat = "battleDefeat";
			battleDraw = "battleDraw";
			battleVictory = "battleVictory";
			bowString = "bowString";
			clickGroup = "clickGroup";
			CombatSoundDistance = "CombatSoundDistance";
			damage = "damage";
			death = "death";
			defaultHitSoundId = "defaultHitSoundId";
			effectsVolume = "effectsVolume";
			endOfTimer = "endOfTimer";
			landingSoundMinimalHeight = "landingSoundMinimalHeight";
			langingGroup = "langingGroup";
			levelUpSound = "levelUpSound";
			musicSwitchDelay = "musicSwitchDelay";
			musicVolume = "musicVolume";
			objectChange = "objectChange";
			objectDropChange = "objectDropChange";
			objectDropToSlot = "objectDropToSlot";
			objectTakeFromSlot = "objectTakeFromSlot";
			openChest = "openChest";
			openRewardChest = "openRewardChest";
			purchaseCompleted = "purchaseCompleted";
			stepDistance = "stepDistance";
			takeLoot = "takeLoot";
			windowCloseGroup = "windowCloseGroup";
			windowOpenGroup = "windowOpenGroup";
			// The uppercase keys from here to WEAPONE_TYPE_BOW, plus memoryRange*, viewRange*,
			// projectile* and rewardChestsMaxCount, keep values equal to their names, including
			// the spellings ARTICUL, OBJET, RECIPIE, INGRIDIENT and WEAPONE.
			ADS_CHEST = "ADS_CHEST";
			ADS_CHEST_ARTIKUL_ID = "ADS_CHEST_ARTIKUL_ID";
			ANIMATIONS_ID_HAND = "ANIMATIONS_ID_HAND";
			ANIMATIONS_ID_MELEE = "ANIMATIONS_ID_MELEE";
			ANIMATIONS_ID_RUN = "ANIMATIONS_ID_RUN";
			ASSASSINS_CHEST_ARTIKUL_ID = "ASSASSINS_CHEST_ARTIKUL_ID";
			BLOOD_ARTIKUL_ID = "BLOOD_ARTIKUL_ID";
			CHEST = "CHEST";
			CRYSTAL_ARTIKUL_ID = "CRYSTAL_ARTIKUL_ID";
			DEFAULT_SKIN = "DEFAULT_SKIN";
			DOOR_LOBBY = "DOOR_LOBBY";
			downloadAtlases = "downloadAtlases";
			// The ad-related keys come in pairs ending in _PAYING and _NOT_PAYING, each holding
			// its own distinct text. Code picking one of a pair gets only that key.
			FIGHT_COUNT_FOR_START_SHOW_AD_NOT_PAYING = "FIGHT_COUNT_FOR_START_SHOW_AD_NOT_PAYING";
			FIGHT_COUNT_FOR_START_SHOW_AD_PAYING = "FIGHT_COUNT_FOR_START_SHOW_AD_PAYING";
			FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_NOT_PAYING = "FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_NOT_PAYING";
			FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_PAYING = "FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_PAYING";
			FINISH_LEVEL_TASK = "FINISH_LEVEL_TASK";
			FIST_ICON = "FIST_ICON";
			GOLD_PARTICLES = "GOLD_PARTICLES";
			GRAVE_STONE_ID = "GRAVE_STONE_ID";
			HAND_ANCHOR_SUPPORT = "HAND_ANCHOR_SUPPORT";
			HAND_ARTICUL_ID = "HAND_ARTICUL_ID";
			HIDE_SKIN = "HIDE_SKIN";
			LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE = "LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE";
			LOCKED_LEVEL_MODEL = "LOCKED_LEVEL_MODEL";
			MAX_LEVEL_FOR_SHOW_AD_NOT_PAYING = "MAX_LEVEL_FOR_SHOW_AD_NOT_PAYING";
			MAX_LEVEL_FOR_SHOW_AD_PAYING = "MAX_LEVEL_FOR_SHOW_AD_PAYING";
			// memoryRangeMax and memoryRangeMin are assigned here but declared in their own
			// declaration at the end of the class, outside every region.
			memoryRangeMax = "memoryRangeMax";
			memoryRangeMin = "memoryRangeMin";
			MIN_LEVEL_FOR_SHOW_AD_NOT_PAYING = "MIN_LEVEL_FOR_SHOW_AD_NOT_PAYING";
			MIN_LEVEL_FOR_SHOW_AD_PAYING = "MIN_LEVEL_FOR_SHOW_AD_PAYING";
			NEED_TO_SHOW_AD_CONTINUE_BUTTON_NOT_PAYING = "NEED_TO_SHOW_AD_CONTINUE_BUTTON_NOT_PAYING";
			NEED_TO_SHOW_AD_CONTINUE_BUTTON_PAYING = "NEED_TO_SHOW_AD_CONTINUE_BUTTON_PAYING";
			NEED_TO_SHOW_AD_HOME_BUTTON_NOT_PAYING = "NEED_TO_SHOW_AD_HOME_BUTTON_NOT_PAYING";
			NEED_TO_SHOW_AD_HOME_BUTTON_PAYING = "NEED_TO_SHOW_AD_HOME_BUTTON_PAYING";
			NEED_TO_SHOW_AD_NEXT_BUTTON_NOT_PAYING = "NEED_TO_SHOW_AD_NEXT_BUTTON_NOT_PAYING";
			NEED_TO_SHOW_AD_NEXT_BUTTON_PAYING = "NEED_TO_SHOW_AD_NEXT_BUTTON_PAYING";
			NEED_TO_SHOW_AD_NOT_PAYING = "NEED_TO_SHOW_AD_NOT_PAYING";
			NEED_TO_SHOW_AD_PAYING = "NEED_TO_SHOW_AD_PAYING";
			PAYMENT_STATUS_LIFE_TIME = "PAYMENT_STATUS_LIFE_TIME";
			PROJECT_PICTURES_CONTENT_PATH = "PROJECT_PICTURES_CONTENT_PATH";
			PROMPT_ARROW_MODEL = "PROMPT_ARROW_MODEL";
			projectileAmountMax = "projectileAmountMax";
			projectileDuration = "projectileDuration";
			rewardChestsMaxCount = "rewardChestsMaxCount";
			REWARD_CHEST_ID = "REWARD_CHEST_ID";
			RUN_ANIMATIONS_ID = "RUN_ANIMATIONS_ID";
			SECRET_CHEST = "SECRET_CHEST";
			SPECIAL_OFFER_ANDROID = "SPECIAL_OFFER_ANDROID";
			SPECIAL_OFFER_IOS = "SPECIAL_OFFER_IOS";
			STAR_ARTIKUL_ID = "STAR_ARTIKUL_ID";
			STAR_NULL_ARTIKUL_ID = "STAR_NULL_ARTIKUL_ID";
			TROPHY = "TROPHY";
			TUTORIAL_ENEMY_HEALTH = "TUTORIAL_ENEMY_HEALTH";
			TUTORIAL_ENEMY_MOB = "TUTORIAL_ENEMY_MOB";
			TUTORIAL_ENEMY_PLACE = "TUTORIAL_ENEMY_PLACE";
			TUTORIAL_ENEMY_SKIN = "TUTORIAL_ENEMY_SKIN";
			TUTORIAL_INGRIDIENT_ID = "TUTORIAL_INGRIDIENT_ID";
			TUTORIAL_LEVEL_ID = "TUTORIAL_LEVEL_ID";
			TUTORIAL_RECIPIE_ID = "TUTORIAL_RECIPIE_ID";
			TUTORIAL_WEAPON = "TUTORIAL_WEAPON";
			TUTORIAL_WEAPON_PLACE = "TUTORIAL_WEAPON_PLACE";
			UNCOMPLETED_LEVEL_MODEL = "UNCOMPLETED_LEVEL_MODEL";
			viewRangeMax = "viewRangeMax";
			viewRangeMin = "viewRangeMin";
			WEAPONE_TYPE_BOW = "WEAPONE_TYPE_BOW";
			// The snake_case keys from here through text belong to the table-items block, and each
			// value equals its field name. material_name, also in that block, is assigned
			// separately near the end of the method.
			id = "id";
			title = "title";
			durability_type_id = "durability_type_id";
			durability = "durability";
			damage_common = "damage_common";
			type_id = "type_id";
			bundle = "bundle";
			voxel_id = "voxel_id";
			model_id = "model_id";
			melee_model_id = "melee_model_id";
			melee_animation_first = "melee_animation_first";
			melee_damage = "melee_damage";
			melee_radius = "melee_radius";
			melee_cooldown = "melee_cooldown";
			rarity_id = "rarity_id";
			description = "description";
			building_id = "building_id";
			instrument_id = "instrument_id";
			stack_size = "stack_size";
			flags = "flags";
			fuel_type_id = "fuel_type_id";
			fuel_time = "fuel_time";
			icon = "icon";
			large_icon = "large_icon";
			large_icon_preview = "large_icon_preview";
			sound_group_id = "sound_group_id";
			cooldown_sound_group_id = "cooldown_sound_group_id";
			reload_sound_group_id = "reload_sound_group_id";
			empty_sound_group_id = "empty_sound_group_id";
			block_damage = "block_damage";
			block_damage_common = "block_damage_common";
			cooldown = "cooldown";
			weapon_range = "weapon_range";
			artikul_slot_type = "artikul_slot_type";
			weapon_fov = "weapon_fov";
			is_weapon_aiming = "is_weapon_aiming";
			reload_all_shots = "reload_all_shots";
			reload_shots = "reload_shots";
			reload_time = "reload_time";
			bullet_cnt = "bullet_cnt";
			spread_aim_coeff = "spread_aim_coeff";
			spread_aim_coeff_max = "spread_aim_coeff_max";
			spread_angle = "spread_angle";
			spread_angle_aim = "spread_angle_aim";
			spread_angle_max = "spread_angle_max";
			thru_damage = "thru_damage";
			player_damage = "player_damage";
			voxel_damage = "voxel_damage";
			projectile_id = "projectile_id";
			weapon_damage_radius = "weapon_damage_radius";
			chest_open_time = "chest_open_time";
			chest_boost_price = "chest_boost_price";
			chest_bonus_id = "chest_bonus_id";
			min_level = "min_level";
			offset_in_hand = "offset_in_hand";
			client_version = "client_version";
			animation_first_person = "animation_first_person";
			animation_third_person = "animation_third_person";
			animation_item = "animation_item";
			projectile = "projectile";
			projectile_fx_id = "projectile_fx_id";
			shot_fx_id = "shot_fx_id";
			slowdown_factor = "slowdown_factor";
			slowdown_factor_impact = "slowdown_factor_impact";
			slowdown_factor_weapon_aiming = "slowdown_factor_weapon_aiming";
			artikul_max_cnt = "artikul_max_cnt";
			upgrade_id = "upgrade_id";
			prerequisite_upgrade_id = "prerequisite_upgrade_id";
			prerequisite_upgrade_cnt = "prerequisite_upgrade_cnt";
			rating = "rating";
			upgrade_wear_exp = "upgrade_wear_exp";
			aim_velocity = "aim_velocity";
			aim_percent = "aim_percent";
			headshot_modifier = "headshot_modifier";
			reduction_aim_time = "reduction_aim_time";
			reduction_aim_cooldown_back = "reduction_aim_cooldown_back";
			reduction_aim_cooldown = "reduction_aim_cooldown";
			amount_for_life = "amount_for_life";
			inbuilt = "inbuilt";
			aid_kit_hp = "aid_kit_hp";
			aid_kit_hp_instant = "aid_kit_hp_instant";
			aid_kit_cooldown = "aid_kit_cooldown";
			crosshair_zoom = "crosshair_zoom";
			animation = "animation";
			offset_first_person = "offset_first_person";
			offset_third_person = "offset_third_person";
			offset_lobby_third_person = "offset_lobby_third_person";
			drop_size = "drop_size";
			drop_size_max = "drop_size_max";
			// The assignments from bonus_id through text continue the table-items block; none of
			// them depends on any earlier assignment.
			bonus_id = "bonus_id"; 
			field = "field";
			value = "value";
			value2 = "value2";
			prob = "prob";
			prob_fake = "prob_fake";
			weight = "weight";
			req_level_min = "req_level_min";
			req_level_max = "req_level_max";
			req_skill_id = "req_skill_id";
			req_skill_value = "req_skill_value";
			hide_default = "hide_default";
			gender = "gender";
			picture = "picture";
			preview_picture = "preview_picture";
			sort_val = "sort_val";
			hp = "hp";
			idle_sound_group_id = "idle_sound_group_id";
			dead_sound_id = "dead_sound_id";
			sound_interval_min = "sound_interval_min";
			sound_interval_max = "sound_interval_max";
			nickname = "nickname";
			deploy_on = "deploy_on";
			rnd_weight = "rnd_weight";
			group_id = "group_id";
			level_min = "level_min";
			duration = "duration";
			artikul_id = "artikul_id";
			artikul_cnt = "artikul_cnt";
			handmade = "handmade";
			visible_at_once = "visible_at_once";
			hash = "hash";
			calc_durability_in_location = "calc_durability_in_location";
			recipe_id = "recipe_id";
			x = "x";
			y = "y";
			type = "type";
			money_type = "money_type";
			money_cnt = "money_cnt";
			hidden = "hidden";
			soft_off = "soft_off";
			entity_table_name = "entity_table_name";
			entity_id = "entity_id";
			entity_cnt = "entity_cnt";
			level_max = "level_max";
			selectable = "selectable";
			exporter = "exporter";
			hand_anchor = "hand_anchor";
			sale_on = "sale_on";
			lang_id = "lang_id";
			text = "text";
			// The keys from client_settings to lang_texts equal their field names and belong to
			// the table-name block; client_settings through engine_constants are settings names
			// and the rest are table names.
			client_settings = "client_settings";
			craft_settings = "craft_settings";
			player_settings = "player_settings";
			sound_settings = "sound_settings";
			engine_constants = "engine_constants";
			instruments = "instruments";
			animations = "animations";
			artikuls = "artikuls";
			artikul_models = "artikul_models";
			bonuses = "bonuses";
			bonus_items = "bonus_items";
			buildings = "buildings";
			fuel_types = "fuel_types";
			fx = "fx";
			mobs = "mobs";
			nicknames = "nicknames";
			pvp_modes = "pvp_modes";
			recipes = "recipes";
			recipe_groups = "recipe_groups";
			recipe_buildings = "recipe_buildings";
			recipe_items = "recipe_items";
			shop_items = "shop_items";
			skins = "skins";
			lang_texts = "lang_texts";
			// This is the first key whose value is not its field name: fx_atlases holds
			// "atlases_fx". Searching data for "fx_atlases" would not find what this field points
			// to.
			fx_atlases = "atlases_fx";
			material_name = "material_name";

			// The aimReductionRect* keys share the table-name block with ambientCastle and
			// ambientDesert, while aimRectHeight and aimRectWidth are player constants. The two
			// pairs are distinct strings.
			aimReductionRectHeight = "aimReductionRectHeight";
			aimReductionRectWidth = "aimReductionRectWidth";

			// Here the camelCase field names map to snake_case values: skillId gives "skill_id",
			// firstPersonFXId gives "first_person_fx_id", thirdPersonFXId gives
			// "third_person_fx_id", and skillsFX gives "skill_fx". The last drops the plural and
			// the capitals, so the value must be copied from the literal, not derived from the
			// field name.
			skillId = "skill_id";
			firstPersonFXId = "first_person_fx_id";
			thirdPersonFXId = "third_person_fx_id";
			skillsFX = "skill_fx";
		}
		#endregion

        #region static paths

        /// <summary>
        /// These path fields stay null until Deserialize assigns them. Each assigned value starts
        /// with "content/" and ends with "/".
        /// </summary>
        public static string GetFullBundlePath6;
        public static string GetFullIconPath7;
        public static string GetFullLargeIconPath8;
        public static string GetFullLargeIconPreviewPath9;
        public static string GetFullBundlePath10;
        public static string GetFullBundlePath12;
        public static string GetFullFxAtlasBundlePath;
        public static string GetFullFontAtlasBundlePath;
        public static string GetFullBundlePath13;
        public static string GetFullPicturePath17;
        public static string GetFullPreviewPicturePath18;
        public static string GetFullLargeIconPreviewPath19;
        public static string GetFullBundlePath20;

        #endregion

        #region tables items
        /// <summary>
        /// Item column keys, all assigned in Deserialize with values equal to their names, so the
        /// list can be checked against the literals one to one. material_name is placed third here
        /// although it is assigned last.
        /// </summary>
        public static string
			id,
			title,
			material_name,
			durability_type_id,
			durability,
			damage_common,
			type_id,
			bundle,
			voxel_id,
			model_id,
			melee_model_id,
			melee_animation_first,
			melee_damage,
			melee_radius,
			melee_cooldown,
			rarity_id,
			description,
			building_id,
			instrument_id,
			stack_size,
			flags,
			fuel_type_id,
			fuel_time,
			icon,
			large_icon,
			large_icon_preview,
			sound_group_id,
			cooldown_sound_group_id,
			reload_sound_group_id,
			empty_sound_group_id,
			block_damage,
			block_damage_common,
			cooldown,
			weapon_range,
			artikul_slot_type,
			weapon_fov,
			is_weapon_aiming,
			reload_all_shots,
			reload_shots,
			reload_time,
			bullet_cnt,
			spread_aim_coeff,
			spread_aim_coeff_max,
			spread_angle,
			spread_angle_aim,
			spread_angle_max,
			thru_damage,
			player_damage,
			voxel_damage,
			projectile_id,
			projectile_fx_id,
			shot_fx_id,
			weapon_damage_radius,
			chest_open_time,
			chest_boost_price,
			chest_bonus_id,
			min_level,
			offset_in_hand,
			client_version,
			animation_first_person,
			animation_third_person,
			animation_item,
			projectile,
			slowdown_factor,
			slowdown_factor_impact,
			slowdown_factor_weapon_aiming,
			artikul_max_cnt,
			upgrade_id,
			prerequisite_upgrade_id,
			prerequisite_upgrade_cnt,
			rating,
			upgrade_wear_exp,
			aim_velocity,
			aim_percent,
			headshot_modifier,
			reduction_aim_time,
			reduction_aim_cooldown_back,
			reduction_aim_cooldown,
			amount_for_life,
			inbuilt,
			aid_kit_hp,
			aid_kit_hp_instant,
			aid_kit_cooldown,
			crosshair_zoom,
			animation,
			offset_first_person,
			offset_third_person,
			offset_lobby_third_person,
			drop_size,
			drop_size_max,
			bonus_id,
			field,
			value,
			value2,
			prob,
			prob_fake,
			weight,
			req_level_min,
			req_level_max,
			req_skill_id,
			req_skill_value,
			hide_default,
			gender,
			picture,
			preview_picture,
			sort_val,
			hp,
			idle_sound_group_id,
			dead_sound_id,
			sound_interval_min,
			sound_interval_max,
			nickname,
			deploy_on,
			rnd_weight,
			group_id,
			level_min,
			duration,
			artikul_id,
			artikul_cnt,
			handmade,
			visible_at_once,
			hash,
			calc_durability_in_location,
			recipe_id,
			x,
			y,
			type,
			money_type,
			money_cnt,
			hidden,
			soft_off,
			entity_table_name,
			entity_id,
			entity_cnt,
			level_max,
			selectable,
			exporter,
			hand_anchor,
			sale_on,
			lang_id,
			text;
		#endregion

		#region table names
		/// <summary>
		/// Despite the region label, this declaration mixes the uppercase identifier keys, several
		/// sound keys and skillId. Of these, only skillId maps to a value that differs from its
		/// name.
		/// </summary>
		public static string
			skillId,
			FIST_ICON,
			BLOOD_ARTIKUL_ID,
			GRAVE_STONE_ID,
			CHEST,
			SECRET_CHEST,
			REWARD_CHEST_ID,
			ANIMATIONS_ID_RUN,
			ANIMATIONS_ID_MELEE,
			ANIMATIONS_ID_HAND,
			RUN_ANIMATIONS_ID,
			STAR_ARTIKUL_ID,
			STAR_NULL_ARTIKUL_ID,
			LOCKED_LEVEL_MODEL,
			UNCOMPLETED_LEVEL_MODEL,
			TROPHY,
			projectileAmountMax,
			projectileDuration,
			FINISH_LEVEL_TASK,
			TUTORIAL_LEVEL_ID,
			DOOR_LOBBY,
			LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE,
			PROMPT_ARROW_MODEL,
			HAND_ANCHOR_SUPPORT,
			rewardChestsMaxCount,
			SPECIAL_OFFER_IOS,
			SPECIAL_OFFER_ANDROID,
			FIGHT_COUNT_FOR_START_SHOW_AD_PAYING,
			FIGHT_COUNT_FOR_START_SHOW_AD_NOT_PAYING,
			FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_PAYING,
			FIGHT_COUNT_INTERVAL_FOR_SHOW_AD_NOT_PAYING,
			NEED_TO_SHOW_AD_CONTINUE_BUTTON_PAYING,
			NEED_TO_SHOW_AD_CONTINUE_BUTTON_NOT_PAYING,
			NEED_TO_SHOW_AD_HOME_BUTTON_PAYING,
			NEED_TO_SHOW_AD_HOME_BUTTON_NOT_PAYING,
			NEED_TO_SHOW_AD_NEXT_BUTTON_PAYING,
			NEED_TO_SHOW_AD_NEXT_BUTTON_NOT_PAYING,
			MIN_LEVEL_FOR_SHOW_AD_NOT_PAYING,
			MAX_LEVEL_FOR_SHOW_AD_NOT_PAYING,
			MIN_LEVEL_FOR_SHOW_AD_PAYING,
			MAX_LEVEL_FOR_SHOW_AD_PAYING,
			NEED_TO_SHOW_AD_NOT_PAYING,
			NEED_TO_SHOW_AD_PAYING,
			GOLD_PARTICLES,
			TUTORIAL_ENEMY_SKIN,
			TUTORIAL_ENEMY_HEALTH,
			TUTORIAL_WEAPON_PLACE,
			TUTORIAL_WEAPON,
			TUTORIAL_ENEMY_PLACE,
			TUTORIAL_ENEMY_MOB,
			downloadAtlases,
			ADS_CHEST,
			PAYMENT_STATUS_LIFE_TIME,
			ASSASSINS_CHEST_ARTIKUL_ID,
			ADS_CHEST_ARTIKUL_ID,
			CRYSTAL_ARTIKUL_ID,
			PROJECT_PICTURES_CONTENT_PATH,
			HAND_ARTICUL_ID,
			HIDE_SKIN,
			TUTORIAL_RECIPIE_ID,
			TUTORIAL_INGRIDIENT_ID,
			viewRangeMin,
			WEAPONE_TYPE_BOW,
			viewRangeMax,
			clickGroup,
			DEFAULT_SKIN,
			windowOpenGroup,
			objectDropToSlot,
			objectTakeFromSlot,
			landingSoundMinimalHeight,
			langingGroup,
			windowCloseGroup,
			bowString,
			defaultHitSoundId,
			musicSwitchDelay,
			musicVolume,
			damage,
			battleDefeat,
			battleVictory,
			battleDraw,
			openChest,
			openRewardChest,
			takeLoot,
			stepDistance,
			death,
			effectsVolume,
			LootItemSize,
			levelUpSound,
			purchaseCompleted,
			endOfTimer,
			objectChange,
			objectDropChange;
		#endregion

		#region tables names

		/// <summary>
		/// Table and settings names plus a few extra keys. fx_atlases, firstPersonFXId,
		/// thirdPersonFXId and skillsFX are declared here, and their values differ from their
		/// names.
		/// </summary>
		public static string

			materials,
			font_atlases,
			death_animation_type,
			death_material_id,
			death_fx_id,
			disable,

			firstPersonFXId,
			thirdPersonFXId,
			skillsFX,

			aimReductionRectHeight,
			aimReductionRectWidth,
			ambientCastle,
			ambientDesert,

			client_settings,
			craft_settings,
			player_settings,
			sound_settings,
			engine_constants,
			instruments,
			animations,
			artikuls,
			artikul_models,
			bonuses,
			bonus_items,
			buildings,
			fuel_types,
			fx,
			mobs,
			nicknames,
			pvp_modes,
			recipes,
			recipe_groups,
			recipe_buildings,
			recipe_items,
			shop_items,
			skins,
			lang_texts,
			fx_atlases;

		#endregion

		#region game settings

		/// <summary>
		/// Game settings keys, all set in the alphabetical run near the top of Deserialize.
		/// LootItemSize and LandingSoundMinimalHeight from that run are declared elsewhere,
		/// LootItemSize among the identifier keys and LandingSoundMinimalHeight among the settings.
		/// </summary>
		public static string
			backpackCraftSize,
			backpackSize,
			cameraFOVGame,
			cameraFOVLobby,
			clickDistanceTreshold,
			clickTimeTreshold,
			CloudsHeight,
			commonslandZip,
			dayLength,
			dayShift,
			DurabilityType_Axe,
			DurabilityType_Picksxe,
			DurabilityType_Shovel,
			energyMax,
			energyRefillTime,
			errorBlock,
			errorTexture,
			fogColor,
			fogLinearEnd,
			fogLinearStart,
			gravity,
			HelpURL,
			InteractionDistance,
			interactionMeleeCombatDistance,
			LandingSoundMinimalHeight,
			MessageLimitCount,
			MessageLimitTime,
			Message_UseThat_DeltaHit,
			OneLifePriceInCrystals,
			panelSize,
			pingTimeInterval,
			playerCameraHeight,
			playerFallSpeed,
			playerHeight,
			playerInAirMoveRatio,
			playerJumpHeight,
			playerMaxFallSpeed,
			playerMoveSpeed,
			playerRadius,
			privateIslandZip,
			PromptsCountInPack,
			PromptsPriceInCrystals,
			RateBonus,
			RateLevel,
			RateStars,
			RateURL,
			RateURLAppStore,
			serverUnityVersion,
			socialFbUrl,
			socialVkUrl,
			Sound_CastleSound,
			Sound_ClickGroup,
			Sound_Damage,
			Sound_Death,
			Sound_DesertSound,
			Sound_EffectsVolume,
			Sound_LangingGroup,
			Sound_MusicSwitchDelay,
			Sound_MusicVolume,
			Sound_ObjectChange,
			Sound_ObjectDropChange,
			Sound_ObjectDropToSlot,
			Sound_ObjectTakeFromSlot,
			Sound_OpenChest,
			Sound_StepDistance,
			Sound_WindowCloseGroup,
			Sound_WindowOpenGroup,
			spawnPosition,
			spawnRotation,
			startingCrystalsCount,
			startingPromptsCount,
			storageSize,
			targetDistanceMax,
			targetDistanceMin,
			timeToSaveInterval,
			visibilityDistanceMax,
			visibilityDistanceStart,
			voxelAtlasBundle,
			voxelAtlasBundleAndroid,
			voxelHandDamage,
			voxelNonInstrumentDamage,
			workbenchCraftSize
			;
		#region SERVER CONSTANTS
		/// <summary>
		/// Server constants keys, camelCase and assigned in Deserialize. Some share words with
		/// capitalised or prefixed game-setting fields but hold different text.
		/// </summary>
		public static string
		durabilityMinimumMargin,
		durabilityTypeAxe,
		durabilityTypePicksxe,
		durabilityTypeShovel,
		interactionDistance,
		lootItemGravity,
		lootItemSize,
		messageUseThatDeltaHit,
		slotSize,
		slotSizeBackpack,
		slotSizeBackpackCraft,

		slotSizeBelt,
		slotSizeStorage,
		slotSizeWorkbenchCraft;

		#endregion

        #region SERVER PLAYER CONSTANTS
        /// <summary>
        /// Player movement and body keys. They are kept apart from the older player* settings keys
        /// such as playerHeight and playerJumpHeight, which hold their own distinct strings.
        /// </summary>
        public static string
        aimRectHeight,
        aimRectWidth,
        autoJumpDelay,
        autoJumpResetDelay,
        bodyHeight,
        bodyRadius,
        cameraHeight,
        criticalFallHeight,
        fallSpeed,
        fallSpeedMax,
        inAirMoveRatio,
        jumpHeight,
        moveSpeedAside,
        moveSpeedBackward,
        moveSpeedForward,
        sprintSpeedForward
        ;
        #endregion

        #region SERVER SOUND CONSTANTS
        /// <summary>
        /// The only field in this region; its value is "CombatSoundDistance", with a capital C
        /// unlike the camelCase sound keys.
        /// </summary>
        public static string
        CombatSoundDistance;
		#endregion

		#endregion

        /// <summary>
        /// Declared after every region has closed, yet assigned in Deserialize like the rest; until
        /// that call both fields read as null.
        /// </summary>
        public static string
			memoryRangeMax,
			memoryRangeMin;
	}
}
