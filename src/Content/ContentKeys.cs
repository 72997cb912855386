/*
 * Fills a set of public static string fields with fixed text at run time: ten folder prefixes
 * under "content/" and a long run of identifier strings, most of which equal the name of the field
 * that holds them. The class keeps no instance state. Every field is static and stays null until
 * Deserialize runs, so that call has to come before any code reads a field. Deserialize only
 * assigns literals, takes no input and has no branches, and running it again writes the same
 * values back. Because the fields are public and not readonly, any code can overwrite one after
 * Deserialize has run.
 */
namespace Content
{
  using Beebyte.Obfuscator;

  /// <summary>
  /// Holds only static members, so an instance gives access to nothing beyond what the type name
  /// already reaches.
  /// </summary>
  public class ContentKeys
  {
    /// <summary>
    /// The constructor body is empty and does not call Deserialize. Constructing a ContentKeys
    /// leaves the static fields as they were: null if Deserialize has not yet run, or whatever
    /// values they hold now.
    /// </summary>
    public ContentKeys()
    {
    }

    /// <summary>
    /// Assigns the static fields their literal values in one straight pass. The assignments do not
    /// depend on each other, so their order has no meaning, and a second call only rewrites
    /// identical strings. Until the first call, every read returns null. A concatenation such as
    /// GetFullIconPath0 + name would then yield just the name, because C# treats a null string
    /// operand as empty. The path would quietly lose its folder instead of throwing.
    /// </summary>
    [ObfuscateLiterals]
    public static void Deserialize()
    {
      // The first ten assignments set folder prefixes, and each ends in '/'. Appending a bare file
      // name therefore gives a relative path: GetFullIconPath0 + "a.png" becomes
      // "content/bank_icons/a.png". If a prefix lost its trailing slash, the folder and file names
      // would run together, as in "content/bank_iconsa.png".
      ContentKeys.GetFullIconPath0 = "content/bank_icons/";
      ContentKeys.GetFullLargeIconPath2 = "content/common_island_pictures/";
      // GetFullMapPath3 and GetFullMapPath4 share a name stem but hold different folders,
      // "common_island_maps" and "location_maps". Swapping one for the other changes which folder
      // the built path names, with no error at the point of use.
      ContentKeys.GetFullMapPath3 = "content/common_island_maps/";
      ContentKeys.GetFullMapPath4 = "content/location_maps/";
      ContentKeys.GetFullBundlePath5 = "content/skybox_models/";
      // GetFullPicturePath15 and GetFullIconPath16 both sit under a shared "content/offers/"
      // parent, one level deeper than the other prefixes. A file name appended to either ends up
      // two folders below "content".
      ContentKeys.GetFullPicturePath15 = "content/offers/pictures/";
      ContentKeys.GetFullIconPath16 = "content/offers/icons/";
      // The three sale and starterpack prefixes each name their own folder directly under
      // "content/" rather than nesting under the offers folder. GetFullSaleIconPath and
      // GetFullPopupSaleIconPath differ only in the "popup" part of the folder name.
      ContentKeys.GetFullSaleIconPath = "content/sale_icons/";
      ContentKeys.GetFullPopupSaleIconPath = "content/sale_popup_icons/";
      ContentKeys.GetFullPopupStarterpackIconPath = "content/starterpack_popup_icons/";
      // The camelCase block starts here. Each field gets a string identical to its own name.
      // Because the value is a literal, renaming the field leaves the text unchanged, while
      // editing the text changes what every reader of the field receives even though the field
      // name stays the same.
      ContentKeys.adChestBonusId = "adChestBonusId";
      ContentKeys.adChestTimeout = "adChestTimeout";
      ContentKeys.adEnabled = "adEnabled";
      ContentKeys.adViewReward = "adViewReward";
      ContentKeys.adRandomTextProb = "adRandomTextProb";
      // The four dailyChest strings share a prefix and differ only in their last word. The ad
      // chest pair above follows the same pattern with adChestBonusId and adChestTimeout.
      ContentKeys.dailyChestBonusId = "dailyChestBonusId";
      ContentKeys.dailyChestCount = "dailyChestCount";
      ContentKeys.dailyChestNotifTimeout = "dailyChestNotifTimeout";
      ContentKeys.dailyChestTimeout = "dailyChestTimeout";
      ContentKeys.defaultSkin = "defaultSkin";
      ContentKeys.energyMax = "energyMax";
      ContentKeys.energyRefillTime = "energyRefillTime";
      ContentKeys.hideAndSeekHiderSpeedBoost = "hideAndSeekHiderSpeedBoost";
      ContentKeys.hideAndSeekSeekerSpeedBoost = "hideAndSeekSeekerSpeedBoost";
      ContentKeys.interactionDistanceHide = "interactionDistanceHide";
      ContentKeys.lobbyCameraTweenAmplitude = "lobbyCameraTweenAmplitude";
      ContentKeys.lobbyCameraTweenDuration = "lobbyCameraTweenDuration";
      ContentKeys.lobbyGotchaNotifTimeout = "lobbyGotchaNotifTimeout";
      // NickLengthMax and NickLengthMin start with a capital letter, unlike their camelCase
      // neighbours, and their text keeps that casing. Ordinal string comparison, the default for
      // == and for a plain Dictionary<string, T>, treats "nickLengthMax" as a different string.
      ContentKeys.NickLengthMax = "NickLengthMax";
      ContentKeys.NickLengthMin = "NickLengthMin";
      ContentKeys.notificationChestTimerAdditionalTime = "notificationChestTimerAdditionalTime";
      // The comeback entries form two numbered series, notificationInitialTimerComeBack1 to 5 and
      // notificationTimerComeBack1 to 5. Each string carries its own digit, so the ten values are
      // distinct. Adding a sixth entry to either series means a new field here and a new
      // declaration below.
      ContentKeys.notificationInitialTimerComeBack1 = "notificationInitialTimerComeBack1";
      ContentKeys.notificationInitialTimerComeBack2 = "notificationInitialTimerComeBack2";
      ContentKeys.notificationInitialTimerComeBack3 = "notificationInitialTimerComeBack3";
      ContentKeys.notificationInitialTimerComeBack4 = "notificationInitialTimerComeBack4";
      ContentKeys.notificationInitialTimerComeBack5 = "notificationInitialTimerComeBack5";
      ContentKeys.notificationSpecialOfferBeforeEndTime = "notificationSpecialOfferBeforeEndTime";
      ContentKeys.notificationTimeAssassinsChest = "notificationTimeAssassinsChest";
      ContentKeys.notificationTimeGotIdleChest = "notificationTimeGotIdleChest";
      ContentKeys.notificationTimerComeBack1 = "notificationTimerComeBack1";
      ContentKeys.notificationTimerComeBack2 = "notificationTimerComeBack2";
      ContentKeys.notificationTimerComeBack3 = "notificationTimerComeBack3";
      ContentKeys.notificationTimerComeBack4 = "notificationTimerComeBack4";
      ContentKeys.notificationTimerComeBack5 = "notificationTimerComeBack5";
      ContentKeys.oneLifePriceInCrystals = "oneLifePriceInCrystals";
      ContentKeys.overrideDefaultDamage = "overrideDefaultDamage";
      ContentKeys.overrideNonInstrumentDamage = "overrideNonInstrumentDamage";
      ContentKeys.playerInLobbyPosition = "playerInLobbyPosition";
      ContentKeys.projectileAmountMax = "projectileAmountMax";
      ContentKeys.projectileDuration = "projectileDuration";
      ContentKeys.promptsCountInPack = "promptsCountInPack";
      ContentKeys.promptsPriceInCrystals = "promptsPriceInCrystals";
      ContentKeys.rateBonus = "rateBonus";
      ContentKeys.rateBonusId = "rateBonusId";
      // rateBonusIdIos sits beside rateBonusId, and rateURLAppStore beside rateURL, as separate
      // fields with separate strings. Each pair therefore yields two distinct values rather than
      // one shared one.
      ContentKeys.rateBonusIdIos = "rateBonusIdIos";
      ContentKeys.rateLevel = "rateLevel";
      ContentKeys.rateScoresNeed = "rateScoresNeed";
      ContentKeys.rateStars = "rateStars";
      ContentKeys.rateURL = "rateURL";
      ContentKeys.rateURLAppStore = "rateURLAppStore";
      ContentKeys.rewardChestsMaxCount = "rewardChestsMaxCount";
      ContentKeys.specialOfferOldPriceCoef = "specialOfferOldPriceCoef";
      ContentKeys.startingCrystalsCount = "startingCrystalsCount";
      ContentKeys.startingPromptsCount = "startingPromptsCount";
      ContentKeys.winStreakCooldown = "winStreakCooldown";
      ContentKeys.winStreakTTL = "winStreakTTL";
      // The upper-case block starts here. As above, each string repeats its field name character
      // for character, underscores included.
      ContentKeys.ADS_CHEST = "ADS_CHEST";
      // TUTORIAL_WEAPON_RANGE and TUTORIAL_WEAPON_RANGE_PLACE are assigned ahead of the rest of
      // the tutorial strings. Since the assignments are independent, this placement has no effect
      // on the values.
      ContentKeys.TUTORIAL_WEAPON_RANGE = "TUTORIAL_WEAPON_RANGE";
      ContentKeys.TUTORIAL_WEAPON_RANGE_PLACE = "TUTORIAL_WEAPON_RANGE_PLACE";
      ContentKeys.ADS_CHEST_ARTIKUL_ID = "ADS_CHEST_ARTIKUL_ID";
      ContentKeys.ANIMATIONS_ID_HAND = "ANIMATIONS_ID_HAND";
      ContentKeys.ANIMATIONS_ID_HIDEVOXEL = "ANIMATIONS_ID_HIDEVOXEL";
      ContentKeys.ANIMATIONS_ID_MELEE = "ANIMATIONS_ID_MELEE";
      // ANIMATIONS_ID_RUN and RUN_ANIMATIONS_ID are two separate fields holding two different
      // strings, made of the same words in a different order. The same goes for ADS_CHEST and
      // ADS_CHEST_ARTIKUL_ID.
      ContentKeys.ANIMATIONS_ID_RUN = "ANIMATIONS_ID_RUN";
      ContentKeys.ASSASSINS_CHEST_ARTIKUL_ID = "ASSASSINS_CHEST_ARTIKUL_ID";
      ContentKeys.BLOOD_ARTIKUL_ID = "BLOOD_ARTIKUL_ID";
      ContentKeys.ChatFontSize = "ChatFontSize";
      ContentKeys.ChatMaxLines = "ChatMaxLines";
      ContentKeys.ChatReconnectDelay = "ChatReconnectDelay";
      ContentKeys.CHEST = "CHEST";
      ContentKeys.CRYSTAL_ARTIKUL_ID = "CRYSTAL_ARTIKUL_ID";
      ContentKeys.DAILY_CHEST_ARTIKUL_ID = "DAILY_CHEST_ARTIKUL_ID";
      ContentKeys.DOOR_LOBBY = "DOOR_LOBBY";
      ContentKeys.FINISH_LEVEL_TASK = "FINISH_LEVEL_TASK";
      ContentKeys.FIRST_REG_BONUS = "FIRST_REG_BONUS";
      ContentKeys.FIST_ICON = "FIST_ICON";
      ContentKeys.GOLD_PARTICLES = "GOLD_PARTICLES";
      ContentKeys.GRAVE_STONE_ID = "GRAVE_STONE_ID";
      ContentKeys.HAND_ANCHOR_SUPPORT = "HAND_ANCHOR_SUPPORT";
      ContentKeys.HAND_ARTICUL_ID = "HAND_ARTICUL_ID";
      // The four INV_RECOMMENDED_ strings share both prefix and suffix and differ only in their
      // middle word: CONSUMABLE, LEFT_CUPS, POWERMETER_CUPS or RIGHT_CUPS.
      ContentKeys.INV_RECOMMENDED_CONSUMABLE_LIMIT = "INV_RECOMMENDED_CONSUMABLE_LIMIT";
      ContentKeys.INV_RECOMMENDED_LEFT_CUPS_LIMIT = "INV_RECOMMENDED_LEFT_CUPS_LIMIT";
      ContentKeys.INV_RECOMMENDED_POWERMETER_CUPS_LIMIT = "INV_RECOMMENDED_POWERMETER_CUPS_LIMIT";
      ContentKeys.INV_RECOMMENDED_RIGHT_CUPS_LIMIT = "INV_RECOMMENDED_RIGHT_CUPS_LIMIT";
      ContentKeys.LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE = "LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE";
      ContentKeys.LOCKED_LEVEL_MODEL = "LOCKED_LEVEL_MODEL";
      ContentKeys.PROJECT_PICTURES_CONTENT_PATH = "PROJECT_PICTURES_CONTENT_PATH";
      ContentKeys.PROMPT_ARROW_MODEL = "PROMPT_ARROW_MODEL";
      ContentKeys.REWARD_CHEST_ID = "REWARD_CHEST_ID";
      ContentKeys.RUN_ANIMATIONS_ID = "RUN_ANIMATIONS_ID";
      ContentKeys.SECOND_REG_BONUS = "SECOND_REG_BONUS";
      ContentKeys.SECRET_CHEST = "SECRET_CHEST";
      ContentKeys.SHOP_SKILL_HEADSHOT = "SHOP_SKILL_HEADSHOT";
      ContentKeys.SHOP_SKILL_SNIPER_ICON = "SHOP_SKILL_SNIPER_ICON";
      ContentKeys.SPECIAL_OFFER_ANDROID = "SPECIAL_OFFER_ANDROID";
      ContentKeys.SPECIAL_OFFER_IOS = "SPECIAL_OFFER_IOS";
      // STAR_ARTIKUL_ID and STAR_NULL_ARTIKUL_ID are distinct values; the second only adds "_NULL"
      // to the first.
      ContentKeys.STAR_ARTIKUL_ID = "STAR_ARTIKUL_ID";
      ContentKeys.STAR_NULL_ARTIKUL_ID = "STAR_NULL_ARTIKUL_ID";
      ContentKeys.TROPHY = "TROPHY";
      ContentKeys.TUTORIAL_BUILDING_BLOCK = "TUTORIAL_BUILDING_BLOCK";
      ContentKeys.TUTORIAL_BUILDING_BLOCK_COUNT = "TUTORIAL_BUILDING_BLOCK_COUNT";
      ContentKeys.TUTORIAL_ENABLED = "TUTORIAL_ENABLED";
      ContentKeys.TUTORIAL_ENEMY2_PLACE = "TUTORIAL_ENEMY2_PLACE";
      ContentKeys.TUTORIAL_ENEMY_HEALTH = "TUTORIAL_ENEMY_HEALTH";
      ContentKeys.TUTORIAL_ENEMY_MOB = "TUTORIAL_ENEMY_MOB";
      ContentKeys.TUTORIAL_ENEMY_PLACE = "TUTORIAL_ENEMY_PLACE";
      ContentKeys.TUTORIAL_ENEMY_SKIN = "TUTORIAL_ENEMY_SKIN";
      ContentKeys.TUTORIAL_GRENADE = "TUTORIAL_GRENADE";
      ContentKeys.TUTORIAL_INGRIDIENT_ID = "TUTORIAL_INGRIDIENT_ID";
      ContentKeys.TUTORIAL_LEVEL_ID = "TUTORIAL_LEVEL_ID";
      ContentKeys.TUTORIAL_RECIPIE_ID = "TUTORIAL_RECIPIE_ID";
      ContentKeys.TUTORIAL_USING_AID_COUNT = "TUTORIAL_USING_AID_COUNT";
      ContentKeys.TUTORIAL_USING_AID_MIN_HEALTH = "TUTORIAL_USING_AID_MIN_HEALTH";
      ContentKeys.TUTORIAL_USING_GRENADE_COUNT = "TUTORIAL_USING_GRENADE_COUNT";
      ContentKeys.TUTORIAL_USING_GRENADE_TIMEOUT = "TUTORIAL_USING_GRENADE_TIMEOUT";
      ContentKeys.TUTORIAL_WEAPON_1 = "TUTORIAL_WEAPON_1";
      ContentKeys.TUTORIAL_WEAPON_2 = "TUTORIAL_WEAPON_2";
      ContentKeys.TUTORIAL_WEAPON_MELEE = "TUTORIAL_WEAPON_MELEE";
      ContentKeys.TUTORIAL_WEAPON_PLACE = "TUTORIAL_WEAPON_PLACE";
      // TUTORIAL_CHANGE_WEAPON is assigned here with the other tutorial strings but declared much
      // further down, next to autoaim_speed. Static fields can be assigned in any order relative
      // to their declarations, so the split has no effect.
      ContentKeys.TUTORIAL_CHANGE_WEAPON = "TUTORIAL_CHANGE_WEAPON";
      ContentKeys.UNCOMPLETED_LEVEL_MODEL = "UNCOMPLETED_LEVEL_MODEL";
      ContentKeys.WEAPONE_TYPE_BOW = "WEAPONE_TYPE_BOW";
      ContentKeys.WEAPON_RELOAD_CHANGE_AMMO_LIMIT = "WEAPON_RELOAD_CHANGE_AMMO_LIMIT";
      // RandomMapLargeIcon and TutorialScreenImage use PascalCase and close the run of upper-case
      // and camelCase identifiers.
      ContentKeys.RandomMapLargeIcon = "RandomMapLargeIcon";
      ContentKeys.TutorialScreenImage = "TutorialScreenImage";

      // The snake_case block starts here, again with strings identical to the field names. Several
      // are short generic words such as id, price, value, code or status. A text search for those
      // strings will also match unrelated code, so search by field name when tracing uses.
      ContentKeys.id = "id";
      ContentKeys.inapp = "inapp";
      ContentKeys.pf = "pf";
      ContentKeys.description = "description";
      ContentKeys.sort_val = "sort_val";
      ContentKeys.currency = "currency";
      ContentKeys.price = "price";
      ContentKeys.money_type = "money_type";
      ContentKeys.money = "money";
      ContentKeys.icon = "icon";
      ContentKeys.flags = "flags";
      ContentKeys.enabled = "enabled";
      ContentKeys.bonus_id = "bonus_id";
      ContentKeys.type_id = "type_id";
      ContentKeys.game_money_type = "game_money_type";
      ContentKeys.game_money = "game_money";
      ContentKeys.title = "title";
      ContentKeys.number = "number";
      ContentKeys.need_lvl = "need_lvl";
      // artikul_id_primary and artikul_id are separate strings, and the first merely extends the
      // second. Code that matches keys by prefix rather than by exact equality would find both.
      ContentKeys.artikul_id_primary = "artikul_id_primary";
      ContentKeys.artikul_id = "artikul_id";
      ContentKeys.skill_id = "skill_id";
      ContentKeys.number_val_sum = "number_val_sum";
      ContentKeys.number_val_mul = "number_val_mul";
      ContentKeys.string_val = "string_val";
      ContentKeys.passive = "passive";
      ContentKeys.loading_description = "loading_description";
      ContentKeys.large_icon = "large_icon";
      ContentKeys.large_icon_preview = "large_icon_preview";
      ContentKeys.map_file = "map_file";
      ContentKeys.map_size = "map_size";
      ContentKeys.mode_id = "mode_id";
      ContentKeys.players_limit = "players_limit";
      ContentKeys.level_limit = "level_limit";
      ContentKeys.ttl = "ttl";
      ContentKeys.forbidden_time_left = "forbidden_time_left";
      ContentKeys.idle_timeout = "idle_timeout";
      ContentKeys.hide_timeout = "hide_timeout";
      ContentKeys.seek_timeout = "seek_timeout";
      ContentKeys.hide_players_limit = "hide_players_limit";
      ContentKeys.hide_points = "hide_points";
      ContentKeys.seek_points = "seek_points";
      ContentKeys.kill_points = "kill_points";
      ContentKeys.exp_for_point = "exp_for_point";
      ContentKeys.team_reward_money = "team_reward_money";
      // The fields from critical_height to skybox_position come in position/rotation pairs, such
      // as killcam_position with killcam_rotation. spawn_position and spawn_rotation further down
      // follow the same pairing.
      ContentKeys.critical_height = "critical_height";
      ContentKeys.sound_group_id = "sound_group_id";
      ContentKeys.killcam_position = "killcam_position";
      ContentKeys.killcam_rotation = "killcam_rotation";
      ContentKeys.death_coordinate = "death_coordinate";
      ContentKeys.skybox_model_id = "skybox_model_id";
      ContentKeys.skybox_position = "skybox_position";
      ContentKeys.step_score_reward_money = "step_score_reward_money";
      ContentKeys.score_reward_money_type = "score_reward_money_type";
      ContentKeys.score_reward_money_count = "score_reward_money_count";
      ContentKeys.capture_need_score = "capture_need_score";
      ContentKeys.capture_points_timeout = "capture_points_timeout";
      ContentKeys.capture_team_score = "capture_team_score";
      ContentKeys.capture_player_score = "capture_player_score";
      ContentKeys.prerendered_mesh = "prerendered_mesh";
      ContentKeys.island_id = "island_id";
      ContentKeys.side_id = "side_id";
      ContentKeys.skin_id = "skin_id";
      ContentKeys.side = "side";
      ContentKeys.pos = "pos";
      ContentKeys.rotation = "rotation";
      ContentKeys.num = "num";
      ContentKeys.radius = "radius";
      ContentKeys.capture_time = "capture_time";
      ContentKeys.island_object_id = "island_object_id";
      // x1 through z2 form three pairs, one per axis. The digit is the only difference between the
      // two members of each pair, so x1 and x2 must not be swapped.
      ContentKeys.x1 = "x1";
      ContentKeys.x2 = "x2";
      ContentKeys.y1 = "y1";
      ContentKeys.y2 = "y2";
      ContentKeys.z1 = "z1";
      ContentKeys.z2 = "z2";
      ContentKeys.voxel_id = "voxel_id";
      ContentKeys.group_id = "group_id";
      ContentKeys.ab_test_id = "ab_test_id";
      ContentKeys.task_description = "task_description";
      ContentKeys.timer = "timer";
      ContentKeys.energy = "energy";
      ContentKeys.start_bonus_id = "start_bonus_id";
      ContentKeys.reward_bonus_id = "reward_bonus_id";
      ContentKeys.spawn_position = "spawn_position";
      ContentKeys.spawn_rotation = "spawn_rotation";
      ContentKeys.stars2_time = "stars2_time";
      ContentKeys.inbuilt = "inbuilt";
      ContentKeys.location_id = "location_id";
      ContentKeys.chest_bonus_id = "chest_bonus_id";
      ContentKeys.prompt_id = "prompt_id";
      ContentKeys.stage = "stage";
      ContentKeys.points = "points";
      ContentKeys.chest_artikul_id = "chest_artikul_id";
      ContentKeys.bundle = "bundle";
      ContentKeys.exp = "exp";
      // money1 and money2 differ only by their trailing digit, as do hp and hp_max by their
      // suffix. Each is its own string.
      ContentKeys.money1 = "money1";
      ContentKeys.money2 = "money2";
      ContentKeys.hp = "hp";
      ContentKeys.hp_max = "hp_max";
      ContentKeys.code = "code";
      ContentKeys.status = "status";
      ContentKeys.percent = "percent";
      ContentKeys.allow_new_user = "allow_new_user";
      ContentKeys.days_in_game = "days_in_game";
      ContentKeys.start_ts = "start_ts";
      ContentKeys.end_ts = "end_ts";
      ContentKeys.weight = "weight";
      ContentKeys.value = "value";
      ContentKeys.price_coef = "price_coef";
      ContentKeys.picture = "picture";
      ContentKeys.need_battles = "need_battles";
      ContentKeys.need_hns_matches = "need_hns_matches";
      ContentKeys.deploy_on = "deploy_on";
      ContentKeys.starting_speed = "starting_speed";
      ContentKeys.range_value = "range_value";
      ContentKeys.damage_radius = "damage_radius";
      ContentKeys.voxel_damage = "voxel_damage";
      ContentKeys.player_damage = "player_damage";
      ContentKeys.gravity = "gravity";
      ContentKeys.lifetime = "lifetime";
      ContentKeys.collider_x = "collider_x";
      ContentKeys.collider_y = "collider_y";
      ContentKeys.collider_z = "collider_z";
      ContentKeys.height = "height";
      ContentKeys.explosion_touch = "explosion_touch";
      ContentKeys.explosion_fx_id = "explosion_fx_id";
      ContentKeys.explosion_sound_group_id = "explosion_sound_group_id";
      ContentKeys.team_type = "team_type";
      ContentKeys.cups = "cups";
      ContentKeys.color = "color";
      ContentKeys.money_cnt = "money_cnt";
      ContentKeys.bonus_ids = "bonus_ids";
      ContentKeys.object_model_id = "object_model_id";
      ContentKeys.is_enabled = "is_enabled";
      // From project_settings to gotcha the names are mostly collection-like, for example inapps,
      // locations, offers and projectiles. They are still plain literals equal to their field
      // names.
      ContentKeys.project_settings = "project_settings";
      ContentKeys.game_constants = "game_constants";
      ContentKeys.project_pictures = "project_pictures";
      ContentKeys.inapps = "inapps";
      ContentKeys.slots_kits = "slots_kits";
      ContentKeys.artikul_skills = "artikul_skills";
      ContentKeys.common_islands = "common_islands";
      ContentKeys.common_island_player_skins = "common_island_player_skins";
      ContentKeys.common_island_objects = "common_island_objects";
      ContentKeys.common_island_spawn_points = "common_island_spawn_points";
      ContentKeys.common_island_capture_points = "common_island_capture_points";
      ContentKeys.common_island_invariable_areas = "common_island_invariable_areas";
      ContentKeys.common_island_ex_voxels = "common_island_ex_voxels";
      ContentKeys.common_island_default_voxels = "common_island_default_voxels";
      ContentKeys.locations = "locations";
      ContentKeys.location_objects = "location_objects";
      ContentKeys.location_prompts = "location_prompts";
      ContentKeys.location_groups = "location_groups";
      ContentKeys.winstreak_stages = "winstreak_stages";
      ContentKeys.skybox_models = "skybox_models";
      ContentKeys.wear_exp_levels = "wear_exp_levels";
      ContentKeys.ab_tests = "ab_tests";
      ContentKeys.ab_test_variants = "ab_test_variants";
      ContentKeys.game_settings = "game_settings";
      ContentKeys.offers = "offers";
      ContentKeys.projectiles = "projectiles";
      ContentKeys.pvp_top_rewards = "pvp_top_rewards";
      ContentKeys.rarity = "rarity";
      ContentKeys.gotcha = "gotcha";
      // autoaim_speed is the one assignment in this block whose text differs from its field name.
      // The field is lower-case but holds "AUTOAIM_SPEED", so a lookup built from the lower-case
      // field name would not match this value.
      ContentKeys.autoaim_speed = "AUTOAIM_SPEED";
      // The sale and starterpack entries from here down to price_percent continue the pattern of
      // name-equal strings. Pairs such as start_show_count and start_show_amount, or
      // battleover_show_count and battleover_show_amount, are distinct values.
      ContentKeys.sales = "sales";
      ContentKeys.sale_inapps = "sale_inapps";
      ContentKeys.sale_id = "sale_id";
      ContentKeys.inapp_id = "inapp_id";
      ContentKeys.min_level = "min_level";
      ContentKeys.start_time = "start_time";
      ContentKeys.duration = "duration";
      ContentKeys.popup_icon = "popup_icon";
      ContentKeys.start_show_count = "start_show_count";
      ContentKeys.battleover_show_count = "battleover_show_count";
      ContentKeys.repeatability = "repeatability";
      ContentKeys.is_important = "is_important";
      ContentKeys.is_sale = "is_sale";
      ContentKeys.old_price = "old_price";
      ContentKeys.starterpacks = "starterpacks";
      ContentKeys.starterpack_inapps = "starterpack_inapps";
      ContentKeys.sale_description = "sale_description";
      ContentKeys.pack_description = "pack_description";
      ContentKeys.min_combat_count = "min_combat_count";
      ContentKeys.start_show_amount = "start_show_amount";
      ContentKeys.battleover_show_amount = "battleover_show_amount";
      ContentKeys.is_show_by_level = "is_show_by_level";
      ContentKeys.is_show_by_fight_count = "is_show_by_fight_count";
      ContentKeys.next_expensive_pack_id = "next_expensive_pack_id";
      ContentKeys.next_expensive_pack_time = "next_expensive_pack_time";
      ContentKeys.next_cheap_pack_id = "next_cheap_pack_id";
      ContentKeys.next_cheap_pack_time = "next_cheap_pack_time";
      ContentKeys.widget_icon = "widget_icon";
      // ios_inapp_id is assigned near the end of the method but declared next to inapp_id below.
      // As with TUTORIAL_CHANGE_WEAPON, declaration order and assignment order are unrelated.
      ContentKeys.ios_inapp_id = "ios_inapp_id";
      ContentKeys.price_percent = "price_percent";
    }

    /// <summary>
    /// No field declaration has an initializer. Each field starts as null and gets its text only
    /// from Deserialize. A field added to this list needs a matching assignment in Deserialize, or
    /// it stays null for the life of the program.
    /// </summary>
    public static string GetFullIconPath0;

    public static string GetFullLargeIconPath2;

    /// <summary>
    /// Holds "content/common_island_maps/", while GetFullMapPath4 below holds
    /// "content/location_maps/".
    /// </summary>
    public static string GetFullMapPath3;

    public static string GetFullMapPath4;

    public static string GetFullBundlePath5;

    /// <summary>
    /// GetFullPicturePath15 and GetFullIconPath16 carry the two "content/offers/" subfolders.
    /// </summary>
    public static string GetFullPicturePath15;

    public static string GetFullIconPath16;

    /// <summary>
    /// The last three prefixes are the sale icon, sale popup icon and starterpack popup icon
    /// folders, each directly under "content/".
    /// </summary>
    public static string GetFullSaleIconPath;

    public static string GetFullPopupSaleIconPath;

    public static string GetFullPopupStarterpackIconPath;

    /// <summary>
    /// The camelCase fields run from here to winStreakTTL. Their values mirror their names, so
    /// nameof(adChestBonusId) gives the same text as the field once Deserialize has run.
    /// </summary>
    public static string adChestBonusId;

    public static string adChestTimeout;

    public static string adEnabled;

    public static string adViewReward;

    public static string adRandomTextProb;

    public static string dailyChestBonusId;

    public static string dailyChestCount;

    public static string dailyChestNotifTimeout;

    public static string dailyChestTimeout;

    public static string defaultSkin;

    public static string energyMax;

    public static string energyRefillTime;

    public static string hideAndSeekHiderSpeedBoost;

    public static string hideAndSeekSeekerSpeedBoost;

    public static string interactionDistanceHide;

    public static string lobbyCameraTweenAmplitude;

    public static string lobbyCameraTweenDuration;

    public static string lobbyGotchaNotifTimeout;

    /// <summary>
    /// Capitalised, unlike the surrounding camelCase fields; the stored text keeps that capital
    /// letter.
    /// </summary>
    public static string NickLengthMax;

    public static string NickLengthMin;

    public static string notificationChestTimerAdditionalTime;

    public static string notificationInitialTimerComeBack1;

    public static string notificationInitialTimerComeBack2;

    public static string notificationInitialTimerComeBack3;

    public static string notificationInitialTimerComeBack4;

    public static string notificationInitialTimerComeBack5;

    public static string notificationSpecialOfferBeforeEndTime;

    public static string notificationTimeAssassinsChest;

    public static string notificationTimeGotIdleChest;

    public static string notificationTimerComeBack1;

    public static string notificationTimerComeBack2;

    public static string notificationTimerComeBack3;

    public static string notificationTimerComeBack4;

    public static string notificationTimerComeBack5;

    public static string oneLifePriceInCrystals;

    public static string overrideDefaultDamage;

    public static string overrideNonInstrumentDamage;

    public static string playerInLobbyPosition;

    public static string projectileAmountMax;

    public static string projectileDuration;

    public static string promptsCountInPack;

    public static string promptsPriceInCrystals;

    public static string rateBonus;

    public static string rateBonusId;

    public static string rateBonusIdIos;

    public static string rateLevel;

    public static string rateScoresNeed;

    public static string rateStars;

    public static string rateURL;

    public static string rateURLAppStore;

    public static string rewardChestsMaxCount;

    public static string specialOfferOldPriceCoef;

    public static string startingCrystalsCount;

    public static string startingPromptsCount;

    public static string winStreakCooldown;

    public static string winStreakTTL;

    /// <summary>
    /// The upper-case fields run from here to TutorialScreenImage, apart from
    /// TUTORIAL_CHANGE_WEAPON, which is declared further down.
    /// </summary>
    public static string ADS_CHEST;

    public static string TUTORIAL_WEAPON_RANGE;

    public static string TUTORIAL_WEAPON_RANGE_PLACE;

    public static string ADS_CHEST_ARTIKUL_ID;

    public static string ANIMATIONS_ID_HAND;

    public static string ANIMATIONS_ID_HIDEVOXEL;

    public static string ANIMATIONS_ID_MELEE;

    public static string ANIMATIONS_ID_RUN;

    public static string ASSASSINS_CHEST_ARTIKUL_ID;

    public static string BLOOD_ARTIKUL_ID;

    public static string ChatFontSize;

    public static string ChatMaxLines;

    public static string ChatReconnectDelay;

    public static string CHEST;

    public static string CRYSTAL_ARTIKUL_ID;

    public static string DAILY_CHEST_ARTIKUL_ID;

    public static string DOOR_LOBBY;

    public static string FINISH_LEVEL_TASK;

    public static string FIRST_REG_BONUS;

    public static string FIST_ICON;

    public static string GOLD_PARTICLES;

    public static string GRAVE_STONE_ID;

    public static string HAND_ANCHOR_SUPPORT;

    public static string HAND_ARTICUL_ID;

    public static string INV_RECOMMENDED_CONSUMABLE_LIMIT;

    public static string INV_RECOMMENDED_LEFT_CUPS_LIMIT;

    public static string INV_RECOMMENDED_POWERMETER_CUPS_LIMIT;

    public static string INV_RECOMMENDED_RIGHT_CUPS_LIMIT;

    public static string LOBBY_OBJET_FOR_TEMP_PVE_MESSAGE;

    public static string LOCKED_LEVEL_MODEL;

    public static string PROJECT_PICTURES_CONTENT_PATH;

    public static string PROMPT_ARROW_MODEL;

    public static string REWARD_CHEST_ID;

    public static string RUN_ANIMATIONS_ID;

    public static string SECOND_REG_BONUS;

    public static string SECRET_CHEST;

    public static string SHOP_SKILL_HEADSHOT;

    public static string SHOP_SKILL_SNIPER_ICON;

    public static string SPECIAL_OFFER_ANDROID;

    public static string SPECIAL_OFFER_IOS;

    public static string STAR_ARTIKUL_ID;

    public static string STAR_NULL_ARTIKUL_ID;

    public static string TROPHY;

    public static string TUTORIAL_BUILDING_BLOCK;

    public static string TUTORIAL_BUILDING_BLOCK_COUNT;

    public static string TUTORIAL_ENABLED;

    public static string TUTORIAL_ENEMY2_PLACE;

    public static string TUTORIAL_ENEMY_HEALTH;

    public static string TUTORIAL_ENEMY_MOB;

    public static string TUTORIAL_ENEMY_PLACE;

    public static string TUTORIAL_ENEMY_SKIN;

    public static string TUTORIAL_GRENADE;

    public static string TUTORIAL_INGRIDIENT_ID;

    public static string TUTORIAL_LEVEL_ID;

    public static string TUTORIAL_RECIPIE_ID;

    public static string TUTORIAL_USING_AID_COUNT;

    public static string TUTORIAL_USING_AID_MIN_HEALTH;

    public static string TUTORIAL_USING_GRENADE_COUNT;

    public static string TUTORIAL_USING_GRENADE_TIMEOUT;

    public static string TUTORIAL_WEAPON_1;

    public static string TUTORIAL_WEAPON_2;

    public static string TUTORIAL_WEAPON_MELEE;

    public static string TUTORIAL_WEAPON_PLACE;

    public static string UNCOMPLETED_LEVEL_MODEL;

    public static string WEAPONE_TYPE_BOW;

    public static string WEAPON_RELOAD_CHANGE_AMMO_LIMIT;

    public static string RandomMapLargeIcon;

    public static string TutorialScreenImage;

    /// <summary>
    /// The snake_case fields run from here to the end of the class.
    /// </summary>
    public static string id;

    public static string inapp;

    public static string pf;

    public static string description;

    public static string sort_val;

    public static string currency;

    public static string price;

    public static string money_type;

    public static string money;

    public static string icon;

    public static string flags;

    public static string enabled;

    public static string bonus_id;

    public static string type_id;

    public static string game_money_type;

    public static string game_money;

    public static string title;

    public static string number;

    public static string need_lvl;

    public static string artikul_id_primary;

    public static string artikul_id;

    public static string skill_id;

    public static string number_val_sum;

    public static string number_val_mul;

    public static string string_val;

    public static string passive;

    public static string loading_description;

    public static string large_icon;

    public static string large_icon_preview;

    public static string map_file;

    public static string map_size;

    public static string mode_id;

    public static string players_limit;

    public static string level_limit;

    public static string ttl;

    public static string forbidden_time_left;

    public static string idle_timeout;

    public static string hide_timeout;

    public static string seek_timeout;

    public static string hide_players_limit;

    public static string hide_points;

    public static string seek_points;

    public static string kill_points;

    public static string exp_for_point;

    public static string team_reward_money;

    public static string critical_height;

    public static string sound_group_id;

    public static string killcam_position;

    public static string killcam_rotation;

    public static string death_coordinate;

    public static string skybox_model_id;

    public static string skybox_position;

    public static string step_score_reward_money;

    public static string score_reward_money_type;

    public static string score_reward_money_count;

    public static string capture_need_score;

    public static string capture_points_timeout;

    public static string capture_team_score;

    public static string capture_player_score;

    public static string prerendered_mesh;

    public static string island_id;

    public static string side_id;

    public static string skin_id;

    public static string side;

    public static string pos;

    public static string rotation;

    public static string num;

    public static string radius;

    public static string capture_time;

    public static string island_object_id;

    /// <summary>
    /// Three coordinate pairs, x1/x2, y1/y2 and z1/z2, each holding its own name as text.
    /// </summary>
    public static string x1;

    public static string x2;

    public static string y1;

    public static string y2;

    public static string z1;

    public static string z2;

    public static string voxel_id;

    public static string group_id;

    public static string ab_test_id;

    public static string task_description;

    public static string timer;

    public static string energy;

    public static string start_bonus_id;

    public static string reward_bonus_id;

    public static string spawn_position;

    public static string spawn_rotation;

    public static string stars2_time;

    public static string inbuilt;

    public static string location_id;

    public static string chest_bonus_id;

    public static string prompt_id;

    public static string stage;

    public static string points;

    public static string chest_artikul_id;

    public static string bundle;

    public static string exp;

    public static string money1;

    public static string money2;

    public static string hp;

    public static string hp_max;

    public static string code;

    public static string status;

    public static string percent;

    public static string allow_new_user;

    public static string days_in_game;

    public static string start_ts;

    public static string end_ts;

    public static string weight;

    public static string value;

    public static string price_coef;

    public static string picture;

    public static string need_battles;

    public static string need_hns_matches;

    public static string deploy_on;

    public static string starting_speed;

    public static string range_value;

    public static string damage_radius;

    public static string voxel_damage;

    public static string player_damage;

    public static string gravity;

    public static string lifetime;

    public static string collider_x;

    public static string collider_y;

    public static string collider_z;

    public static string height;

    public static string explosion_touch;

    public static string explosion_fx_id;

    public static string explosion_sound_group_id;

    public static string team_type;

    public static string cups;

    public static string color;

    public static string money_cnt;

    public static string bonus_ids;

    public static string object_model_id;

    public static string is_enabled;

    /// <summary>
    /// Collection-like names from project_settings to gotcha, assigned in the same order inside
    /// Deserialize.
    /// </summary>
    public static string project_settings;

    public static string game_constants;

    public static string project_pictures;

    public static string inapps;

    public static string slots_kits;

    public static string artikul_skills;

    public static string common_islands;

    public static string common_island_player_skins;

    public static string common_island_objects;

    public static string common_island_spawn_points;

    public static string common_island_capture_points;

    public static string common_island_invariable_areas;

    public static string common_island_ex_voxels;

    public static string common_island_default_voxels;

    public static string locations;

    public static string location_objects;

    public static string location_prompts;

    public static string location_groups;

    public static string winstreak_stages;

    public static string skybox_models;

    public static string wear_exp_levels;

    public static string ab_tests;

    public static string ab_test_variants;

    public static string game_settings;

    public static string offers;

    public static string projectiles;

    public static string pvp_top_rewards;

    public static string rarity;

    public static string gotcha;

    /// <summary>
    /// Declared among the snake_case fields, but holds the upper-case text
    /// "TUTORIAL_CHANGE_WEAPON", assigned together with the other tutorial strings.
    /// </summary>
    public static string TUTORIAL_CHANGE_WEAPON;

    /// <summary>
    /// Holds "AUTOAIM_SPEED", not "autoaim_speed", so its text does not equal its field name.
    /// </summary>
    public static string autoaim_speed;

    public static string sales;

    public static string sale_inapps;

    public static string sale_id;

    public static string inapp_id;

    /// <summary>
    /// Declared after inapp_id but assigned near the end of Deserialize, alongside widget_icon.
    /// </summary>
    public static string ios_inapp_id;

    public static string min_level;

    public static string start_time;

    public static string duration;

    public static string popup_icon;

    public static string start_show_count;

    public static string battleover_show_count;

    public static string repeatability;

    public static string is_important;

    public static string is_sale;

    public static string old_price;

    public static string starterpacks;

    public static string starterpack_inapps;

    public static string sale_description;

    public static string pack_description;

    public static string min_combat_count;

    public static string start_show_amount;

    public static string battleover_show_amount;

    public static string is_show_by_level;

    public static string is_show_by_fight_count;

    public static string next_expensive_pack_id;

    public static string next_expensive_pack_time;

    public static string next_cheap_pack_id;

    public static string next_cheap_pack_time;

    public static string widget_icon;

    /// <summary>
    /// Declared last and assigned by the final statement of Deserialize; the closing brace of that
    /// method marks where a new assignment would go.
    /// </summary>
    public static string price_percent;
  }
}
