/*
 * Declares LangMap, a ContentItem subclass whose only members here are compile-time string
 * constants. Each constant holds one lookup key, so code elsewhere can name a key instead of
 * typing its literal. Keys come in several spellings side by side: dotted lower case such as
 * "ui.shop.buy", underscore-separated Pascal case such as "UI_Cancel", and a few mixed forms. The
 * string value, not the member name, is what any comparison sees. Most names are a camelCase
 * folding of their value, and the list runs mostly in value order, so a duplicate or missing key
 * is easy to spot by position.
 */
using SolleTo.Content;

/// <summary>
/// Every member is const, so each is implicitly static and takes no space in a LangMap object; an
/// instance carries only what ContentItem gives it. Callers reach a key as LangMap.uiShopBuy
/// without an instance. The compiler copies the literal into every call site, so an assembly built
/// against an older copy of this class keeps the older string until it is rebuilt. Because the
/// members are constants, they can also serve as switch case labels, attribute arguments and
/// default parameter values.
/// </summary>
public class LangMap : ContentItem {
  /// <summary>
  /// Names are formed by splitting the value on '.' and '_', lowering the first segment and
  /// capitalising each following one. For example, "Battle_Messages_BattleStarted" gives battle +
  /// Messages + BattleStarted = battleMessagesBattleStarted. Adding new keys by the same rule keeps
  /// a constant findable from its string and its string findable from the constant.
  /// </summary>
  public const string battleMessagesBattleStarted = "Battle_Messages_BattleStarted";
  /// <summary>
  /// The _WithoutBuild suffix makes a wholly separate key, not a variant of the one above.
  /// Constants are plain strings and nothing links the two, so each needs its own entry wherever
  /// these keys are resolved, and a caller must pick one explicitly.
  /// </summary>
  public const string battleMessagesBattleStartedWithoutBuild = "Battle_Messages_BattleStarted_WithoutBuild";
  public const string battleMessagesLowHealth = "Battle_Messages_LowHealth";
  public const string battleMessagesOutOfAmmo = "Battle_Messages_OutOfAmmo";
  public const string battleMessagesOutOfBlocks = "Battle_Messages_OutOfBlocks";
  public const string battleMessagesTimeOut = "Battle_Messages_TimeOut";
  /// <summary>
  /// The identifier and the string are independent of each other. Renaming a constant such as
  /// errorDisconected touches only source that mentions the name. Editing its value instead changes
  /// the key that every caller sends, and callers compiled earlier keep sending the old one.
  /// </summary>
  public const string errorConnectionTimeMaxedOut = "Error_ConnectionTimeMaxedOut";
  public const string errorDisconected = "Error_Disconected";
  public const string errorDownloadFile = "Error_DownloadFile";
  public const string errorGuestSessionRestore = "Error_GuestSessionRestore";
  public const string errorSkinNotSelected = "Error_SkinNotSelected";
  /// <summary>
  /// The GameType_ keys are four mode names plus a placeholder entry. Each is a separate constant,
  /// so code mapping a mode to its label needs its own mapping from mode to constant; nothing here
  /// enumerates or groups them.
  /// </summary>
  public const string gameTypeCommingSoon = "GameType_CommingSoon";
  public const string gameTypeDeathmatch = "GameType_Deathmatch";
  public const string gameTypeHideAndSeek = "GameType_HideAndSeek";
  public const string gameTypeSandbox = "GameType_Sandbox";
  public const string gameTypeTeamDeathmatch = "GameType_TeamDeathmatch";
  /// <summary>
  /// The dotted form begins here. Segments are joined by '.' and words inside a segment by '_', and
  /// the folding treats both separators alike: "hud.enemy_distance.text" becomes
  /// hudEnemyDistanceText. Because both separators vanish, values like "a.b_c" and "a_b.c" would
  /// fold to the same identifier, so only one of them could be declared under the usual rule.
  /// </summary>
  public const string hudAimReload = "hud.aim.reload";
  public const string hudEnemyDistanceText = "hud.enemy_distance.text";
  public const string inventoryKitsTitle = "inventory.kits.title";
  /// <summary>
  /// The inventory.power keys share one dotted prefix. Only the last segment differs, so the folded
  /// names differ only in their final words, for example inventoryPowerMaxRate against
  /// inventoryPowerMinRate. Take care to pick the right one at a call site, since both compile
  /// anywhere a string is expected.
  /// </summary>
  public const string inventoryPowerArmor = "inventory.power.armor";
  public const string inventoryPowerAveragePower = "inventory.power.average_power";
  public const string inventoryPowerCurretPower = "inventory.power.curret_power";
  public const string inventoryPowerLowPower = "inventory.power.low_power";
  public const string inventoryPowerMaxRate = "inventory.power.max_rate";
  public const string inventoryPowerMinRate = "inventory.power.min_rate";
  public const string inventoryPowerPower = "inventory.power.power";
  public const string inventoryPowerShop = "inventory.power.shop";
  /// <summary>
  /// The "Localisations." prefix is part of the stored value, and its capital L is lowered only
  /// because it starts the name. The uiYouReceivedCrystals constant further down holds the same
  /// tail without this prefix. The two are different strings and resolve independently.
  /// </summary>
  public const string localisationsUiYouReceivedCrystals = "Localisations.UI_You_Received_Crystals";
  public const string messageBlockIndestructable = "Message_BlockIndestructable";
  public const string messageBuildForbidden = "Message_BuildForbidden";
  public const string messageBuildForbiddenHeight = "Message_BuildForbidden_Height";
  public const string messageBuildForbiddenPrivate = "Message_BuildForbidden_Private";
  public const string messageBuildForbiddenWholeIsland = "Message_BuildForbidden_WholeIsland";
  public const string messageDigForbidden = "Message_DigForbidden";
  public const string messageDigForbiddenPrivate = "Message_DigForbidden_Private";
  public const string messageDigForbiddenWholeIsland = "Message_DigForbidden_WholeIsland";
  public const string messageUseAxe = "Message_UseAxe";
  public const string messageUsePickaxe = "Message_UsePickaxe";
  public const string messageUseShovel = "Message_UseShovel";
  /// <summary>
  /// This value differs from messageBuildForbiddenHeight's only in the prefix spelling, "Messege_"
  /// against "Message_". The two are therefore distinct keys, and swapping one constant for the
  /// other at a call site changes which entry is fetched.
  /// </summary>
  public const string messegeBuildForbiddenHeight = "Messege_BuildForbidden_Height";
  /// <summary>
  /// A one-segment value folds to itself, which is why this member is just the lower-case word
  /// "no". The matching "yes" sits at the very end of the class. Declaration order has no effect on
  /// constants.
  /// </summary>
  public const string no = "no";
  public const string rateSad = "rate.sad";
  /// <summary>
  /// Numeric segments pass through folding as digits, so "shop_items.135.description" becomes
  /// shopItems135Description. Only ids 135 to 138 have members here; a caller needing another id
  /// must declare a constant for it or assemble the string itself.
  /// </summary>
  public const string shopItems135Description = "shop_items.135.description";
  public const string shopItems136Description = "shop_items.136.description";
  public const string shopItems137Description = "shop_items.137.description";
  public const string shopItems138Description = "shop_items.138.description";
  public const string uiBankAdsFree = "ui.bank.ads.free";
  public const string uiBankMsgNotEnoughGold = "ui.bank.msg.not_enough_gold";
  /// <summary>
  /// Indices 0 through 3 are four unrelated constants, not an array. Choosing one from a runtime
  /// number therefore needs a switch or a table in the caller. The digit is part of both the name
  /// and the value, so uiBankTitle2 always sends "ui.bank.title.2".
  /// </summary>
  public const string uiBankTitle0 = "ui.bank.title.0";
  public const string uiBankTitle1 = "ui.bank.title.1";
  public const string uiBankTitle2 = "ui.bank.title.2";
  public const string uiBankTitle3 = "ui.bank.title.3";
  public const string uiChestWindowClose = "ui.chest_window.close";
  public const string uiChestWindowTitle = "ui.chest_window.title";
  public const string uiExitPvpInfo = "ui.exit.pvp.info";
  public const string uiExitPvpTitle = "ui.exit.pvp.title";
  public const string uiFightStatAssists = "ui.fight_stat.assists";
  public const string uiFightStatTotalKills = "ui.fight_stat.total_kills";
  public const string uiFinalFightExit = "ui.final_fight.exit";
  /// <summary>
  /// The ui.gotcha.bonus_item keys share a long common prefix. Their folded names differ only after
  /// uiGotchaBonusItem. Some end in Desc, some in Inv followed by a kind, and two are numbered
  /// titles (Title0, Title1). Each is independent and has to be matched to its use by name.
  /// </summary>
  public const string uiGotchaBonusItemAidKitDesc = "ui.gotcha.bonus_item.aid_kit_desc";
  public const string uiGotchaBonusItemArmor = "ui.gotcha.bonus_item.armor";
  public const string uiGotchaBonusItemBlocksDesc = "ui.gotcha.bonus_item.blocks_desc";
  public const string uiGotchaBonusItemGrenadeDesc = "ui.gotcha.bonus_item.grenade_desc";
  public const string uiGotchaBonusItemInv = "ui.gotcha.bonus_item.inv";
  public const string uiGotchaBonusItemInvArmor = "ui.gotcha.bonus_item.inv_armor";
  public const string uiGotchaBonusItemInvCharm = "ui.gotcha.bonus_item.inv_charm";
  public const string uiGotchaBonusItemInvSkin = "ui.gotcha.bonus_item.inv_skin";
  public const string uiGotchaBonusItemInvWeapon = "ui.gotcha.bonus_item.inv_weapon";
  public const string uiGotchaBonusItemMenge = "ui.gotcha.bonus_item.menge";
  public const string uiGotchaBonusItemMoneyDesc = "ui.gotcha.bonus_item.money_desc";
  public const string uiGotchaBonusItemPower = "ui.gotcha.bonus_item.power";
  /// <summary>
  /// Title0 and Title1 follow the same rule as the bank titles: the digit is fused to the last
  /// segment in the value ("title0") with no separator. So the folded name ends in Title0, not
  /// Title plus a separate 0 segment.
  /// </summary>
  public const string uiGotchaBonusItemTitle0 = "ui.gotcha.bonus_item.title0";
  public const string uiGotchaBonusItemTitle1 = "ui.gotcha.bonus_item.title1";
  public const string uiGotchaBulletbacks = "ui.gotcha.bulletbacks";
  public const string uiGotchaComplete = "ui.gotcha.complete";
  public const string uiGotchaGold = "ui.gotcha.gold";
  public const string uiGotchaLocalNotif = "ui.gotcha.local_notif";
  public const string uiGotchaOpenBuyBtn = "ui.gotcha.open_buy_btn";
  public const string uiGotchaOpenFreeBtn = "ui.gotcha.open_free_btn";
  public const string uiGotchaScrollTitle = "ui.gotcha.scroll_title";
  public const string uiGotchaTimerComplete = "ui.gotcha.timer_complete";
  public const string uiGotchaTimerTitle = "ui.gotcha.timer_title";
  public const string uiGotchaWidgetTimer = "ui.gotcha.widget.timer";
  public const string uiGotchaWindowTitle = "ui.gotcha.window_title";
  public const string uiInventorySlotLocked = "ui.inventory.slot_locked";
  public const string uiKillcamKitsTitle = "ui.killcam.kits.title";
  public const string uiLobbyAdChestLabel = "ui.lobby.ad_chest.label";
  public const string uiLobbyRecommendationDescription = "ui.lobby.recommendation.description";
  /// <summary>
  /// The .small key extends the contested key by one more dotted segment. Folding just appends
  /// Small, so the longer value sorts right after the shorter one. The two remain separate strings
  /// with no relationship the compiler knows about.
  /// </summary>
  public const string uiMessageCapturePointContested = "ui.message.capture_point.contested";
  public const string uiMessageCapturePointContestedSmall = "ui.message.capture_point.contested.small";
  public const string uiPvpChangePvp = "ui.pvp.change_pvp";
  public const string uiPvpExitPvp = "ui.pvp.exit_pvp";
  public const string uiSettingsCloseButton = "ui.settings.close_button";
  public const string uiSettingsControlsAutoaimTitle = "ui.settings.controls.autoaim_title";
  public const string uiSettingsControlsAutochangeWeapon = "ui.settings.controls.autochange_weapon";
  public const string uiSettingsControlsAutofireTitle = "ui.settings.controls.autofire_title";
  public const string uiSettingsControlsSensTitle = "ui.settings.controls.sens_title";
  public const string uiSettingsControlsWindowTitle = "ui.settings.controls.window_title";
  /// <summary>
  /// The graphics levels appear in alphabetical order by value (high, low, middle), not by quality.
  /// Constant order carries no meaning, so rearranging them changes nothing; only the string each
  /// holds matters.
  /// </summary>
  public const string uiSettingsGraphicsHigh = "ui.settings.graphics.high";
  public const string uiSettingsGraphicsLow = "ui.settings.graphics.low";
  public const string uiSettingsGraphicsMiddle = "ui.settings.graphics.middle";
  public const string uiSettingsGraphicsWindowTitle = "ui.settings.graphics.window_title";
  public const string uiSettingsSocialAndroid = "ui.settings.social.android";
  public const string uiSettingsSocialIos = "ui.settings.social.ios";
  /// <summary>
  /// Authed and failed messages each come as numbered pairs, 1 and 2. The number is fused to the
  /// last segment ("authed1"), giving uiSettingsSocialIosAuthed1 and so on. Each pair member is a
  /// separate key.
  /// </summary>
  public const string uiSettingsSocialIosAuthed1 = "ui.settings.social.ios.authed1";
  public const string uiSettingsSocialIosAuthed2 = "ui.settings.social.ios.authed2";
  public const string uiSettingsSocialIosFailed1 = "ui.settings.social.ios.failed1";
  public const string uiSettingsSocialIosFailed2 = "ui.settings.social.ios.failed2";
  public const string uiSettingsSoundsMusic = "ui.settings.sounds.music";
  public const string uiSettingsSoundsSound = "ui.settings.sounds.sound";
  public const string uiSettingsSoundsWindowTitle = "ui.settings.sounds.window_title";
  public const string uiSettingsUserId = "ui.settings.user.id";
  public const string uiSettingsUserNicknameButton = "ui.settings.user.nickname_button";
  public const string uiSettingsWindowTitle = "ui.settings.window_title";
  public const string uiShopArmor = "ui.shop.armor";
  public const string uiShopBuy = "ui.shop.buy";
  public const string uiShopChestOut = "ui.shop.chest_out";
  public const string uiShopEquip = "ui.shop.equip";
  public const string uiShopEquipped = "ui.shop.equipped";
  public const string uiShopExp = "ui.shop.exp";
  public const string uiShopLeagueLock = "ui.shop.league_lock";
  public const string uiShopParamAccuracy = "ui.shop.param.accuracy";
  public const string uiShopParamArmor = "ui.shop.param.armor";
  public const string uiShopParamBang = "ui.shop.param.bang";
  public const string uiShopParamCapacity = "ui.shop.param.capacity";
  public const string uiShopParamDurability = "ui.shop.param.durability";
  public const string uiShopParamMobility = "ui.shop.param.mobility";
  public const string uiShopParamRange = "ui.shop.param.range";
  public const string uiShopPower = "ui.shop.power";
  public const string uiShopSkillIconAoe = "ui.shop.skill.icon_aoe";
  /// <summary>
  /// This value extends "ui.shop.skill.icon_aoe" with a further ".grenade" segment. Its folded name
  /// is that of the key above plus Grenade, and the two strings remain distinct.
  /// </summary>
  public const string uiShopSkillIconAoeGrenade = "ui.shop.skill.icon_aoe.grenade";
  public const string uiShopSkillIconArmor1 = "ui.shop.skill.icon_armor_1";
  public const string uiShopSkillIconArmorAoe = "ui.shop.skill.icon_armor_aoe";
  public const string uiShopSkillIconArmorBullet = "ui.shop.skill.icon_armor_bullet";
  public const string uiShopSkillIconArmorHeadshot = "ui.shop.skill.icon_armor_headshot";
  public const string uiShopSkillIconArmorRun = "ui.shop.skill.icon_armor_run";
  public const string uiShopSkillIconBerserk = "ui.shop.skill.icon_berserk";
  public const string uiShopSkillIconBomb = "ui.shop.skill.icon_bomb";
  public const string uiShopSkillIconCritical = "ui.shop.skill.icon_critical";
  public const string uiShopSkillIconDistanceDamage = "ui.shop.skill.icon_distance_damage";
  public const string uiShopSkillIconForcedShot = "ui.shop.skill.icon_forced_shot";
  public const string uiShopSkillIconHeadshot = "ui.shop.skill.icon_headshot";
  public const string uiShopSkillIconHeadshotPower = "ui.shop.skill.icon_headshot_power";
  public const string uiShopSkillIconJump = "ui.shop.skill.icon_jump";
  public const string uiShopSkillIconSniper = "ui.shop.skill.icon_sniper";
  public const string uiShopSkillIconSniperAuto = "ui.shop.skill.icon_sniper_auto";
  public const string uiShopSkillIconSniperDamage = "ui.shop.skill.icon_sniper_damage";
  public const string uiShopSkillIconZoom = "ui.shop.skill.icon_zoom";
  public const string uiShopSkillIconZoomCollimator = "ui.shop.skill.icon_zoom_collimator";
  /// <summary>
  /// This key breaks the value order of the skill-icon run; by value it would sit between icon_bomb
  /// and icon_critical. Position among constants has no effect, so it resolves the same wherever it
  /// is declared.
  /// </summary>
  public const string uiShopSkillIconCooldownShot = "ui.shop.skill.icon_cooldown_shot";
  /// <summary>
  /// The tab keys run in string order, so tabs 10, 11 and 12 fall between 1 and 2. All twelve tabs
  /// are separate constants; no member iterates them, so code wanting every tab must list them
  /// itself.
  /// </summary>
  public const string uiShopTab1 = "ui.shop.tab.1";
  public const string uiShopTab10 = "ui.shop.tab.10";
  public const string uiShopTab11 = "ui.shop.tab.11";
  public const string uiShopTab12 = "ui.shop.tab.12";
  public const string uiShopTab2 = "ui.shop.tab.2";
  public const string uiShopTab3 = "ui.shop.tab.3";
  public const string uiShopTab4 = "ui.shop.tab.4";
  public const string uiShopTab5 = "ui.shop.tab.5";
  public const string uiShopTab6 = "ui.shop.tab.6";
  public const string uiShopTab7 = "ui.shop.tab.7";
  public const string uiShopTab8 = "ui.shop.tab.8";
  public const string uiShopTab9 = "ui.shop.tab.9";
  public const string uiShopUpgrade = "ui.shop.upgrade";
  public const string uiShopUpgraded = "ui.shop.upgraded";
  public const string uiShopWordMax = "ui.shop.word.max";
  public const string uiShopWordNew = "ui.shop.word.new";
  public const string uiShopWordUp = "ui.shop.word.up";
  /// <summary>
  /// Only suffixes 3 and 6 exist for the splash description and title keys. A caller deriving the
  /// suffix from some count has matching constants for those two values alone.
  /// </summary>
  public const string uiSplashPvpModeDescr3 = "ui.splash.pvp_mode.descr.3";
  public const string uiSplashPvpModeDescr6 = "ui.splash.pvp_mode.descr.6";
  public const string uiSplashPvpModeTitle3 = "ui.splash.pvp_mode.title.3";
  public const string uiSplashPvpModeTitle6 = "ui.splash.pvp_mode.title.6";
  public const string uiTutorAttackMelee = "ui.tutor.attack_melee";
  public const string uiTutorEnemy = "ui.tutor.enemy";
  public const string uiTutorJump = "ui.tutor.jump";
  public const string uiTutorLook = "ui.tutor.look";
  public const string uiTutorMove = "ui.tutor.move";
  public const string uiTutorSelectBlock = "ui.tutor.select_block";
  public const string uiTutorSelectGreande = "ui.tutor.select_greande";
  public const string uiTutorSelectWeapon = "ui.tutor.select_weapon";
  public const string uiTutorSelectWeaponAuto = "ui.tutor.select_weapon_auto";
  /// <summary>
  /// The tutorial step keys keep their step number only in the string and the name. The upgrade
  /// tutorial has steps 0 through 7 as eight constants, while the enter-battle and use-aid
  /// tutorials each have only step_0.
  /// </summary>
  public const string uiTutorialsEnterBattleStep0 = "ui.tutorials.enter_battle.step_0";
  public const string uiTutorialsUpgradeStep0 = "ui.tutorials.upgrade.step_0";
  public const string uiTutorialsUpgradeStep1 = "ui.tutorials.upgrade.step_1";
  public const string uiTutorialsUpgradeStep2 = "ui.tutorials.upgrade.step_2";
  public const string uiTutorialsUpgradeStep3 = "ui.tutorials.upgrade.step_3";
  public const string uiTutorialsUpgradeStep4 = "ui.tutorials.upgrade.step_4";
  public const string uiTutorialsUpgradeStep5 = "ui.tutorials.upgrade.step_5";
  public const string uiTutorialsUpgradeStep6 = "ui.tutorials.upgrade.step_6";
  public const string uiTutorialsUpgradeStep7 = "ui.tutorials.upgrade.step_7";
  public const string uiTutorialsUseAidStep0 = "ui.tutorials.use_aid.step_0";
  public const string uiWearLevelWearExp = "ui.wear_level.wear_exp";
  public const string uiWordOk = "ui.word.ok";
  /// <summary>
  /// The underscore Pascal-case form begins here. Capital letters in the value are lowered only at
  /// the start of the name, so "UI_Ads_Video_Available_In" gives uiAdsVideoAvailableIn. Because
  /// case is folded, values differing only in letter case or separator, such as "UI_Ads" and
  /// "ui.ads", would both fold to uiAds and could not share the usual name.
  /// </summary>
  public const string uiAdsVideoAvailableIn = "UI_Ads_Video_Available_In";
  public const string uiAdsVideoNotAvailable = "UI_Ads_Video_Not_Available";
  public const string uiAppName = "UI_App_Name";
  public const string uiArsenal = "UI_Arsenal";
  public const string uiAssassinsChestDescription = "UI_AssassinsChest_Description";
  public const string uiAssassinsChestKills = "UI_AssassinsChest_Kills";
  /// <summary>
  /// This value starts with lower-case "ui_", unlike its neighbours; the member name hides that
  /// difference. Re-typing the literal from the name would give "UI_Attack_Speed", a different
  /// string, so callers should use the constant rather than reconstructing the key.
  /// </summary>
  public const string uiAttackSpeed = "ui_Attack_Speed";
  public const string uiAuthFailedMessage = "UI_AuthFailedMessage";
  public const string uiAuthBanned = "UI_Auth_Banned";
  public const string uiBackpackNotAvailableUntilUpdate = "UI_BackpackNotAvailableUntilUpdate";
  public const string uiBareHand = "UI_Bare_Hand";
  /// <summary>
  /// The battle-table keys share the UI_Battle_Table_ prefix, which folds to uiBattleTable. The
  /// sandbox next-button entry is its own key next to the plain next-button entry, so a screen
  /// offering both must pick the constant for its mode.
  /// </summary>
  public const string uiBattleTableAgainstAll = "UI_Battle_Table_Against_All";
  public const string uiBattleTableBackBtn = "UI_Battle_Table_BackBtn";
  public const string uiBattleTableFrags = "UI_Battle_Table_Frags";
  public const string uiBattleTableLevel = "UI_Battle_Table_Level";
  public const string uiBattleTableName = "UI_Battle_Table_Name";
  public const string uiBattleTableNextBtn = "UI_Battle_Table_NextBtn";
  public const string uiBattleTablePlace = "UI_Battle_Table_Place";
  public const string uiBattleTableRole = "UI_Battle_Table_Role";
  public const string uiBattleTableSanboxNextBtn = "UI_Battle_Table_Sanbox_NextBtn";
  public const string uiBattleTableScore = "UI_Battle_Table_Score";
  public const string uiBestPrice = "UI_Best_Price";
  public const string uiBuyShopItem = "UI_BuyShopItem";
  public const string uiBuyShopItemLevelCap = "UI_BuyShopItemLevelCap";
  public const string uiBuyCrystals = "UI_Buy_Crystals";
  public const string uiBuyHidePack = "UI_Buy_Hide_Pack";
  public const string uiBuyPrompts = "UI_Buy_Prompts";
  public const string uiCancel = "UI_Cancel";
  public const string uiChatButtonClose = "UI_Chat_Button_Close";
  public const string uiChatButtonSend = "UI_Chat_Button_Send";
  public const string uiChatEnter = "UI_Chat_Enter";
  public const string uiChatEnterHideAndSeek = "UI_Chat_Enter_HideAndSeek";
  public const string uiChatExit = "UI_Chat_Exit";
  public const string uiChatExitHideAndSeek = "UI_Chat_Exit_HideAndSeek";
  public const string uiChatFrag = "UI_Chat_Frag";
  public const string uiChatInputText = "UI_Chat_Input_Text";
  public const string uiChatMaxMessages = "UI_Chat_Max_Messages";
  public const string uiChatPlayerBecomeSeeker = "UI_Chat_Player_Become_Seeker";
  public const string uiChatPlayerFound = "UI_Chat_Player_Found";
  public const string uiChestSlotsFull = "UI_Chest_Slots_Full";
  public const string uiClose = "UI_Close";
  public const string uiClosed = "UI_Closed";
  public const string uiCoins = "UI_Coins";
  public const string uiCombatFinished = "UI_Combat_Finished";
  public const string uiCombatRewards = "UI_Combat_Rewards";
  public const string uiContinue = "UI_Continue";
  public const string uiCraftItemLevelCap = "UI_CraftItemLevelCap";
  public const string uiCraftWindowDescription = "UI_CraftWindowDescription";
  public const string uiCreateNewCharaterHelp = "UI_CreateNewCharaterHelp";
  public const string uiCreateNewCharaterMessage = "UI_CreateNewCharaterMessage";
  public const string uiCrystalls = "UI_Crystalls";
  public const string uiDailyChestAvailableTo = "UI_DailyChest_AvailableTo";
  public const string uiDailyChestFree = "UI_DailyChest_Free";
  public const string uiDailyChestNotAvailable = "UI_DailyChest_NotAvailable";
  public const string uiDailyChestNotif = "UI_DailyChest_Notif";
  public const string uiDailyChestPickup = "UI_DailyChest_Pickup";
  public const string uiDamage = "UI_Damage";
  public const string uiDeathmatch = "UI_Deathmatch";
  public const string uiDurability = "UI_Durability";
  public const string uiEmpty = "UI_Empty";
  public const string uiEnemyTeam = "UI_Enemy_Team";
  public const string uiEnemyWeapon = "UI_Enemy_Weapon";
  public const string uiEnterNickname = "UI_Enter_Nickname";
  public const string uiExpCongratulations = "UI_Exp_Congratulations";
  public const string uiExpCongratulationsAvailableItems = "UI_Exp_Congratulations_Available_Items";
  public const string uiExpCongratulationsButtonText = "UI_Exp_Congratulations_Button_Text";
  public const string uiExpCongratulationsGainedBonus = "UI_Exp_Congratulations_Gained_Bonus";
  public const string uiExpCongratulationsGainedMoney1 = "UI_Exp_Congratulations_Gained_Money1";
  public const string uiExpCongratulationsGainedMoney2 = "UI_Exp_Congratulations_Gained_Money2";
  public const string uiExpCongratulationsNoAvailableItems = "UI_Exp_Congratulations_No_Available_Items";
  public const string uiExpOverallBestStreak = "UI_Exp_Overall_Best_Streak";
  public const string uiExpOverallButtonText = "UI_Exp_Overall_Button_Text";
  public const string uiExpOverallDamage = "UI_Exp_Overall_Damage";
  public const string uiExpOverallDeaths = "UI_Exp_Overall_Deaths";
  public const string uiExpOverallExp = "UI_Exp_Overall_Exp";
  public const string uiExpOverallKills = "UI_Exp_Overall_Kills";
  public const string uiFreeCrystals = "UI_Free_Crystals";
  public const string uiGameTypeSelectMapHint = "UI_GameType_SelectMapHint";
  public const string uiGameTypeSelectRandomMap = "UI_GameType_SelectRandomMap";
  public const string uiGameTypeSelectRandomMapDiscription = "UI_GameType_SelectRandomMapDiscription";
  public const string uiGameTypeWindowTitle = "UI_GameType_WindowTitle";
  public const string uiGetRewards = "UI_Get_Rewards";
  public const string uiGoOpenChests = "UI_GoOpenChests";
  public const string uiGoldName = "UI_Gold_Name";
  public const string uiGoldDescription = "UI_Gold_Description";
  /// <summary>
  /// Three spellings of one prefix appear as separate keys: UI_HideSeek_, UI_Hns and UI_HNS_.
  /// Folding turns both Hns and HNS into Hns, so the names below look uniform while the values keep
  /// their own casing. Copying a literal from a neighbouring name can therefore produce a key that
  /// does not exist.
  /// </summary>
  public const string uiHideSeekStage1 = "UI_HideSeek_Stage_1";
  public const string uiHideSeekStage2 = "UI_HideSeek_Stage_2";
  public const string uiHnsSpawnButton = "UI_HnsSpawnButton";
  public const string uiHnsBeQuiet = "UI_HNS_Be_Quiet";
  public const string uiHnsHide = "UI_HNS_Hide";
  public const string uiHnsSeek = "UI_HNS_Seek";
  public const string uiHnsStarting = "UI_HNS_Starting";
  public const string uiHnsWait = "UI_HNS_Wait";
  /// <summary>
  /// The InGameMenu and Ingame_Menu groups are different prefixes: "UI_InGameMenu_" against
  /// "UI_Ingame_Menu_". Both fold to names starting uiIn, but the values share nothing past
  /// "UI_In", so keys cannot be moved between the groups by renaming alone.
  /// </summary>
  public const string uiInGameMenuApplyChangersAndRestart = "UI_InGameMenu_ApplyChangersAndRestart";
  public const string uiInGameMenuAudio = "UI_InGameMenu_Audio";
  public const string uiInGameMenuControls = "UI_InGameMenu_Controls";
  public const string uiInGameMenuEffectsVolume = "UI_InGameMenu_EffectsVolume";
  public const string uiInGameMenuExitGame = "UI_InGameMenu_ExitGame";
  public const string uiInGameMenuFullScreen = "UI_InGameMenu_FullScreen";
  public const string uiInGameMenuHelp = "UI_InGameMenu_Help";
  public const string uiInGameMenuLanguage = "UI_InGameMenu_Language";
  public const string uiInGameMenuMusicVolume = "UI_InGameMenu_MusicVolume";
  public const string uiInGameMenuOff = "UI_InGameMenu_Off";
  public const string uiInGameMenuOn = "UI_InGameMenu_On";
  public const string uiInGameMenuRate = "UI_InGameMenu_Rate";
  public const string uiInGameMenuRestartGame = "UI_InGameMenu_RestartGame";
  public const string uiInGameMenuSelectLanguage = "UI_InGameMenu_SelectLanguage";
  public const string uiInGameMenuSupportId = "UI_InGameMenu_SupportId";
  public const string uiInGameMenuTouchAcceleration = "UI_InGameMenu_Touch_Acceleration";
  public const string uiInGameMenuTouchSensitivity = "UI_InGameMenu_Touch_Sensitivity";
  public const string uiInGameMenuVideo = "UI_InGameMenu_Video";
  public const string uiIngameMenuMouseSmoothButton = "UI_Ingame_Menu_Mouse_Smooth_Button";
  public const string uiIngameMenuMouseSmoothFactor = "UI_Ingame_Menu_Mouse_Smooth_Factor";
  public const string uiIngameMenuMouseSmoothOffset = "UI_Ingame_Menu_Mouse_Smooth_Offset";
  public const string uiInventoryTitle = "UI_Inventory_Title";
  public const string uiInvisible = "UI_Invisible";
  /// <summary>
  /// A segment written fully in capitals is title-cased by the folding, so "UI_JOIN" becomes
  /// uiJoin. Mixed-case segments such as "BattleStarted" keep their inner capitals. Going by the
  /// name alone, the value could be "UI_Join" or "UI_JOIN", and only the declared string decides.
  /// </summary>
  public const string uiJoin = "UI_JOIN";
  public const string uiLeavers = "UI_Leavers";
  public const string uiLeftSideMenuBackPack = "UI_LeftSideMenu_BackPack";
  public const string uiLeftSideMenuDebug = "UI_LeftSideMenu_Debug";
  public const string uiLeftSideMenuHome = "UI_LeftSideMenu_Home";
  public const string uiLeftSideMenuPvP = "UI_LeftSideMenu_PvP";
  public const string uiLevelLocked = "UI_Level_Locked";
  public const string uiLoading = "UI_Loading";
  /// <summary>
  /// The "lobby" segment here is lower case in the value, while almost every other UI_ key uses
  /// Pascal-case segments. The name uiLobbyPveButton shows no trace of this.
  /// </summary>
  public const string uiLobbyPveButton = "UI_lobby_PveButton";
  public const string uiLobbyPvpButton = "UI_lobby_PvpButton";
  public const string uiMainMenu = "UI_MainMenu";
  public const string uiMainMenuAuth = "UI_MainMenu_Auth";
  public const string uiMainMenuPlay = "UI_MainMenu_Play";
  public const string uiMainMenuSettings = "UI_MainMenu_Settings";
  /// <summary>
  /// Map sizes 1 through 4 are four numbered constants plus a separate title key. The number sits
  /// directly after "MapSize" with no separator, so the member name matches the value segment for
  /// segment.
  /// </summary>
  public const string uiMapSize1 = "UI_MapSize1";
  public const string uiMapSize2 = "UI_MapSize2";
  public const string uiMapSize3 = "UI_MapSize3";
  public const string uiMapSize4 = "UI_MapSize4";
  public const string uiMapSizeTitle = "UI_MapSizeTitle";
  public const string uiMarketButton = "UI_MarketButton";
  public const string uiMessageAccessDenied = "UI_Message_Access_Denied";
  public const string uiMessageBuildSmth = "UI_Message_Build_Smth";
  public const string uiMessageCapturePointStartsSoon = "UI_Message_Capture_Point_Starts_Soon";
  /// <summary>
  /// As with the battle-start pair at the top, the _WithoutBuild form is a separate key. A caller
  /// must choose it explicitly; nothing derives one from the other.
  /// </summary>
  public const string uiMessageCapturePointStartsSoonWithoutBuild = "UI_Message_Capture_Point_Starts_Soon_WithoutBuild";
  public const string uiMessageCombatStartsSoon = "UI_Message_Combat_Starts_Soon";
  public const string uiMessageDoubleKill = "UI_Message_Double_Kill";
  public const string uiMessageKill = "UI_Message_Kill";
  public const string uiMessageKillAssist = "UI_Message_Kill_Assist";
  public const string uiMessageKillStreak = "UI_Message_Kill_Streak";
  public const string uiMessageTooFewPlayers = "UI_Message_Too_Few_Players";
  public const string uiMovementSpeed = "UI_MovementSpeed";
  public const string uiNeedToReconnectServer = "UI_NeedToReconnectServer";
  public const string uiNext = "UI_Next";
  public const string uiNextLevel = "UI_NextLevel";
  public const string uiNoRewardChestsSlotsWarning = "UI_NoRewardChestsSlotsWarning";
  public const string uiNoMoneyCrystalls = "UI_No_Money_Crystalls";
  public const string uiOpen = "UI_Open";
  public const string uiOpeningOther = "UI_Opening_Other";
  public const string uiOpenNow = "UI_Open_Now";
  public const string uiPlay = "UI_Play";
  public const string uiPlayersChoice = "UI_Players_Choice";
  public const string uiPopupSaleButton = "UI_Popup_Sale_Button";
  public const string uiPopupSaleClose = "UI_Popup_Sale_Close";
  public const string uiPopupSaleTimer = "UI_Popup_Sale_Timer";
  public const string uiPushChestUnlocked = "UI_Push_Chest_Unlocked";
  public const string uiPushChestUnlocked2 = "UI_Push_Chest_Unlocked2";
  /// <summary>
  /// The comeback keys are numbered 1 through 5 with no entry 0. Code picking one by index needs a
  /// mapping that starts at 1.
  /// </summary>
  public const string uiPushComeBack1 = "UI_Push_ComeBack1";
  public const string uiPushComeBack2 = "UI_Push_ComeBack2";
  public const string uiPushComeBack3 = "UI_Push_ComeBack3";
  public const string uiPushComeBack4 = "UI_Push_ComeBack4";
  public const string uiPushComeBack5 = "UI_Push_ComeBack5";
  /// <summary>
  /// These two popup bonus keys, and the starterpack popup keys further down, are declared outside
  /// value order. That has no effect, since constants are resolved by name at compile time.
  /// </summary>
  public const string uiPopupBonusItemSkinTitle = "UI_Popup_Bonus_Item_Skin_Title";
  public const string uiPopupBonusItemGoldTitle = "UI_Popup_Bonus_Item_Gold_Title";
  public const string uiPvpExitButton = "UI_PvpExitButton";
  public const string uiPvpExitConfirmWarning = "UI_PvpExitConfirmWarning";
  public const string uiPvpForceRespawnCounterText = "UI_PvpForceRespawnCounterText";
  public const string uiPvpServerUnavalible = "UI_PvpServerUnavalible";
  public const string uiPvpSpawnButton = "UI_PvpSpawnButton";
  public const string uiQuitGameConfirm = "UI_QuitGameConfirm";
  public const string uiQuitLevel = "UI_QuitLevel";
  public const string uiRange = "UI_Range";
  public const string uiRateWindowBonus = "UI_RateWindow_Bonus";
  public const string uiRateWindowCommentHolder = "UI_RateWindow_CommentHolder";
  public const string uiRateWindowRatePrompt = "UI_RateWindow_RatePrompt";
  public const string uiRateWindowRefuse = "UI_RateWindow_Refuse";
  public const string uiRateWindowRefuseForever = "UI_RateWindow_RefuseForever";
  public const string uiRateWindowSubmit = "UI_RateWindow_Submit";
  public const string uiRateWindowThanks = "UI_RateWindow_Thanks";
  public const string uiRecipies = "UI_Recipies";
  public const string uiRecommended = "UI_Recommended";
  public const string uiReconnectPlease = "UI_Reconnect_Please";
  public const string uiRequired = "UI_Required";
  public const string uiRestartButton = "UI_RestartButton";
  public const string uiRestartGameConfirm = "UI_RestartGameConfirm";
  public const string uiRestartLevel = "UI_RestartLevel";
  /// <summary>
  /// This value differs from uiRestartLevel's by two swapped letters ("Restatr" against "Restart").
  /// The two are different strings, so each constant fetches its own entry, and substituting one
  /// for the other changes the lookup.
  /// </summary>
  public const string uiRestatrLevel = "UI_RestatrLevel";
  public const string uiResultDefeat = "UI_Result_Defeat";
  public const string uiResultDraw = "UI_Result_Draw";
  public const string uiResultVictory = "UI_Result_Victory";
  public const string uiRetry = "UI_Retry";
  public const string uiReturnToGameMode = "UI_ReturnToGameMode";
  public const string uiReturnToLobbyForBank = "UI_ReturnToLobbyForBank";
  public const string uiRewards = "UI_Rewards";
  public const string uiRewardIn = "UI_Reward_In";
  public const string uiRoleHide = "UI_Role_Hide";
  public const string uiRoleLastHider = "UI_Role_LastHider";
  public const string uiRoleSeek = "UI_Role_Seek";
  public const string uiRoleWaiting = "UI_Role_Waiting";
  /// <summary>
  /// An all-capital value folds to a title-cased name, the same as "UI_JOIN": "UI_SALE_NOTIF"
  /// becomes uiSaleNotif. The member name does not show that the stored key is fully upper case.
  /// </summary>
  public const string uiSaleNotif = "UI_SALE_NOTIF";
  public const string uiStarterpackNotif = "UI_Starterpack_Notif";
  /// <summary>
  /// This name leaves out the Popup segment that its value contains, so it does not follow the
  /// folding used elsewhere. The next member likewise adds Sale, which its value lacks. When
  /// matching these to stored entries, go by the string, since the name would lead to
  /// "UI_Starterpack_Timer", which is not what is sent.
  /// </summary>
  public const string uiStarterpackTimer = "UI_Popup_Starterpack_Timer";
  public const string uiPopupStarterpackSaleTitle = "UI_Popup_Starterpack_Title";
  public const string uiPopupStarterpackOldPrice = "UI_Popup_Starterpack_Old_Price";
  public const string uiPopupStarterpackBuyFor = "UI_Popup_Starterpack_Buy_For";
  public const string uiPopupPriceInShop = "UI_Popup_Price_In_Shop";
  public const string uiSandboxFinished = "UI_SandboxFinished";
  public const string uiSandboxSpawnButton = "UI_SandboxSpawnButton";
  public const string uiSelect = "UI_Select";
  public const string uiSelected = "UI_Selected";
  /// <summary>
  /// The select-island window keys share the UI_SelectIslandWindow_ prefix, and each folds to
  /// uiSelectIslandWindow plus one field word. There are four of them, declared in value order.
  /// </summary>
  public const string uiSelectIslandWindowIslandHealth = "UI_SelectIslandWindow_IslandHealth";
  public const string uiSelectIslandWindowName = "UI_SelectIslandWindow_Name";
  public const string uiSelectIslandWindowPlayersCount = "UI_SelectIslandWindow_PlayersCount";
  public const string uiSelectIslandWindowTimeLeft = "UI_SelectIslandWindow_TimeLeft";
  public const string uiSelectNicknameTitle = "UI_Select_Nickname_Title";
  public const string uiSelectPvpMode = "UI_Select_PVP_Mode";
  public const string uiSet = "UI_Set";
  public const string uiSettingsMenuChangePlayer = "UI_Settings_Menu_Change_Player";
  public const string uiShopPurchaseSuccess = "UI_ShopPurchaseSuccess";
  public const string uiShopAvailableCrystalsLabel = "UI_Shop_Available_Crystals_Label";
  public const string uiSkinSelectApprove = "UI_Skin_Select_Approve";
  public const string uiSkip = "UI_Skip";
  public const string uiSpecialOffer = "UI_Special_Offer";
  public const string uiSpeed = "UI_Speed";
  /// <summary>
  /// The splash-screen keys include one Default_0 entry and Tutorial_1 through Tutorial_9. Nine
  /// tutorial constants and one default means a numeric selector has matches only for 1 to 9 under
  /// the tutorial prefix.
  /// </summary>
  public const string uiSplashScreenDefault0 = "UI_SplashScreen_Default_0";
  public const string uiSplashScreenTutorial1 = "UI_SplashScreen_Tutorial_1";
  public const string uiSplashScreenTutorial2 = "UI_SplashScreen_Tutorial_2";
  public const string uiSplashScreenTutorial3 = "UI_SplashScreen_Tutorial_3";
  public const string uiSplashScreenTutorial4 = "UI_SplashScreen_Tutorial_4";
  public const string uiSplashScreenTutorial5 = "UI_SplashScreen_Tutorial_5";
  public const string uiSplashScreenTutorial6 = "UI_SplashScreen_Tutorial_6";
  public const string uiSplashScreenTutorial7 = "UI_SplashScreen_Tutorial_7";
  public const string uiSplashScreenTutorial8 = "UI_SplashScreen_Tutorial_8";
  public const string uiSplashScreenTutorial9 = "UI_SplashScreen_Tutorial_9";
  public const string uiStartLevel = "UI_StartLevel";
  public const string uiSweetHome = "UI_SweetHome";
  public const string uiTabCraft = "UI_Tab_Craft";
  public const string uiTabHide = "UI_Tab_Hide";
  public const string uiTabMelee = "UI_Tab_Melee";
  public const string uiTabOther = "UI_Tab_Other";
  public const string uiTabRanged = "UI_Tab_Ranged";
  public const string uiTabSkins = "UI_Tab_Skins";
  public const string uiTabTemp = "UI_Tab_Temp";
  public const string uiTabWeapons = "UI_Tab_Weapons";
  public const string uiTake = "UI_Take";
  public const string uiTapToUnlock = "UI_Tap_to_unlock";
  public const string uiTarget = "UI_Target";
  public const string uiTeamDeathmatch = "UI_Team_Deathmatch";
  public const string uiTimeLeft = "UI_TimeLeft";
  public const string uiTimesUp = "UI_TimesUp";
  /// <summary>
  /// The time keys differ only in a single trailing letter (D, H, M, S), with UI_Time_Reward in the
  /// same run. A formatter choosing among them must map each unit to its constant explicitly.
  /// </summary>
  public const string uiTimeD = "UI_Time_D";
  public const string uiTimeH = "UI_Time_H";
  public const string uiTimeM = "UI_Time_M";
  public const string uiTimeReward = "UI_Time_Reward";
  public const string uiTimeS = "UI_Time_S";
  public const string uiToLobbyButton = "UI_ToLobbyButton";
  public const string uiTrophyReward = "UI_Trophy_Reward";
  public const string uiTutorialLevel = "UI_Tutorial_Level";
  public const string uiTypeYours = "UI_Type_Yours";
  public const string uiUnableToLoadFile = "UI_UnableToLoadFile";
  public const string uiVisitOtherPlayerIsland = "UI_Visit_Other_Player_Island";
  public const string uiWaitPlease = "UI_Wait_Please";
  public const string uiWatch = "UI_Watch";
  public const string uiWatchAdsDescription = "UI_Watch_Ads_Description";
  public const string uiWatchAdsLater = "UI_Watch_Ads_Later";
  public const string uiWatchAdsTitle = "UI_Watch_Ads_Title";
  public const string uiWrongNickName = "UI_WrongNickName";
  public const string uiYouDied = "UI_YouDied";
  public const string uiYourKiller = "UI_Your_Killer";
  public const string uiYourReward = "UI_Your_Reward";
  public const string uiYourTeam = "UI_Your_Team";
  public const string uiYourTime = "UI_Your_Time";
  public const string uiYouCrashed = "UI_You_Crashed";
  public const string uiYouReceivedCrystals = "UI_You_Received_Crystals";
  /// <summary>
  /// The window.* keys use the dotted form with underscore-joined words inside segments. For
  /// example, "window.league.down.tap_to_con" folds to windowLeagueDownTapToCon, giving long but
  /// predictable names.
  /// </summary>
  public const string windowClanGreenDiamondCount = "window.clan.green_diamond_count";
  public const string windowClanRedDiamondCount = "window.clan.red_diamond_count";
  public const string windowClanTempText = "window.clan.temp_text";
  public const string windowClanTitle = "window.clan.title";
  public const string windowLeagueDownHeader = "window.league.down.header";
  public const string windowLeagueDownMaintitle = "window.league.down.maintitle";
  public const string windowLeagueDownSecond = "window.league.down.second";
  public const string windowLeagueDownSecondtitle = "window.league.down.secondtitle";
  public const string windowLeagueDownTapToCon = "window.league.down.tap_to_con";
  public const string windowLeagueTapToContinue = "window.league.tap_to_continue";
  public const string windowLeagueUpAvailableheader = "window.league.up.availableheader";
  public const string windowLeagueUpMaintitle = "window.league.up.maintitle";
  public const string windowLeagueUpRewardsheader = "window.league.up.rewardsheader";
  public const string windowLeagueUpSecondtitle = "window.league.up.secondtitle";
  public const string windowLevelupMaintitle = "window.levelup.maintitle";
  /// <summary>
  /// "window.levelup.rewa" and "window.levelup.rewardsheader" are different values. The shorter one
  /// is not a prefix lookup for the longer, and each constant sends exactly its own string.
  /// </summary>
  public const string windowLevelupRewa = "window.levelup.rewa";
  public const string windowLevelupRewardsheader = "window.levelup.rewardsheader";
  public const string windowLevelupSecondtitle = "window.levelup.secondtitle";
  public const string windowLevelupTapToContinue = "window.levelup.tap_to_continue";
  public const string windowMatchmakerBottomLabel = "window.matchmaker.bottom_label";
  public const string windowMatchmakerHint = "window.matchmaker.hint";
  public const string windowMatchmakerMapFound = "window.matchmaker.map_found";
  public const string windowMatchmakerMapSearch = "window.matchmaker.map_search";
  public const string windowRateSadInfo = "window.rate.sad.info";
  public const string windowRateSadTitle = "window.rate.sad.title";
  public const string windowRateSmileAlert = "window.rate.smile.alert";
  public const string windowRateSmileInfo1 = "window.rate.smile.info1";
  public const string windowRateSmileInfo2 = "window.rate.smile.info2";
  public const string windowRateSmileTitle = "window.rate.smile.title";
  public const string windowSlotsKitBuyConfirm = "window.slots_kit.buy_confirm";
  public const string windowSweethomeTempText = "window.sweethome.temp_text";
  public const string windowSweethomeTitle = "window.sweethome.title";
  public const string windowTutorialRewardRewardsheader = "window.tutorial_reward.rewardsheader";
  public const string windowTutorialRewardSecondtitle = "window.tutorial_reward.secondtitle";
  public const string windowTutorialRewardTapToContinue = "window.tutorial_reward.tap_to_continue";
  public const string windowTutorialRewardTitle = "window.tutorial_reward.title";
  public const string winstreakNotif = "winstreak.notif";
  public const string winstreakRewardButton = "winstreak.reward_button";
  public const string winstreakTimerTitle = "winstreak.timer.title";
  public const string winstreakTitle = "winstreak.title";
  /// <summary>
  /// This name is not a folding of its value, which would give weaponslotNoammo. Searching the
  /// source for a key name derived from the string will miss it, so match by value when checking
  /// which constant sends "weaponslot.noammo".
  /// </summary>
  public const string noAmmo = "weaponslot.noammo";
  /// <summary>
  /// Declared after noAmmo rather than beside "no" in value order. The position of a constant has
  /// no effect, so it resolves the same anywhere in the class.
  /// </summary>
  public const string yes = "yes";
}
