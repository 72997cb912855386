/// <summary>
/// A flat table of string constants, each value spelled exactly like its identifier, with blank
/// lines grouping related screens, widgets and HUD controls. Because they are const, each value is
/// copied into every referencing call site at compile time, so code in another assembly keeps the
/// old text until it is rebuilt. The class holds nothing but these constants and is read as
/// PrefabNamesNGUI.Name, so no instance or setup call is needed. Many names come in two forms, with
/// and without a Project suffix. These are separate constants with different text, so picking the
/// wrong one quietly changes the string a caller passes.
/// </summary>
public class PrefabNamesNGUI
{

    /// <summary>
    /// The Project-suffixed group starts here. UIBankWindow, UICrystalWidget and others have
    /// unsuffixed counterparts further down whose values differ, so the two forms are not
    /// interchangeable.
    /// </summary>
    public const string UIBankWindowProject = "UIBankWindowProject";
    public const string UIBattleHudProject = "UIBattleHudProject";
    public const string UIChestWindowProject = "UIChestWindowProject";
    public const string UICrystalWidgetProject = "UICrystalWidgetProject";
    public const string UIInventoryHudProject = "UIInventoryHudProject";
    public const string UIShopHudProject = "UIShopHudProject";

    /// <summary>
    /// UIShopHudItem is a different value from UIShopItem further down, even though both names
    /// mention a shop item.
    /// </summary>
    public const string UIShopHudItem = "UIShopHudItem";

    public const string UILobbyPanel = "UILobbyPanel";
    public const string UIBackToLobbyButton = "UIBackToLobbyButton";

    public const string UIFinalBattleWindow = "UIFinalBattleWindow";

    public const string UISpecialOfferWidget = "UISpecialOfferWidget";

    public const string UIFightStatWindow = "UIFightStatWindow";

    public const string UIDailyChestWidget = "UIDailyChestWidget";

    public const string UIWinstreakPanel = "UIWinstreakPanel";
 
    /// <summary>
    /// Item and widget, or item and window, come in pairs here and in the matchmaking group. Each
    /// member of a pair is its own string, so changing one does not change the other.
    /// </summary>
    public const string UICasinoItem = "UICasinoItem";
    public const string UICasinoWidget = "UICasinoWidget";

    public const string UILobbyRecommendation = "UILobbyRecommendation";
    public const string UILobbyGotchaWidget = "UILobbyGotchaWidget";
    public const string UILobbyGotchaHud = "UILobbyGotchaHud";

    public const string UIMatchmakingWindow = "UIMatchmakingWindow";
    public const string UIMatchmakingItem = "UIMatchmakingItem";

    /// <summary>
    /// The popup and plain sale forms are two values, and the starterpack and bonus groups below
    /// follow the same popup-versus-plain split.
    /// </summary>
    public const string UISaleWidget = "UISaleWidget";
    public const string UIPopupSaleWidget = "UIPopupSaleWidget";

    public const string UILobbyFreeWidget = "UILobbyFreeWidget";

	public const string UIPopupStarterpackWidget = "UIPopupStarterpackWidget";

	public const string UIStarterpackWidget = "UIStarterpackWidget";

    public const string UIBonusItem = "UIBonusItem";
    public const string UIPopupBonusItemWidget = "UIPopupBonusItemWidget";

	public const string UIBuyHealthWindow = "UIBuyHealthWindow";
    public const string UIBuyPromptsWindow = "UIBuyPromptsWindow";
	public const string UISpecialOfferWindow = "UISpecialOfferWindow";

	public const string UIHealthWidget = "UIHealthWidget";

	public const string UILevelDeathScreen = "UILevelDeathScreen";

	public const string UILevelCompletedWindow = "UILevelCompletedWindow";

	public const string UILevelWindow = "UILevelWindow";

	public const string UIPostTutorialWindow = "UIPostTutorialWindow";

    public const string UISupportIdWindow = "UISupportIdWindow";

    public const string UIWatchAdsWindow = "UIWatchAdsWindow";

    public const string UILevelupWindow = "UILevelupWindow";

    public const string UIRewardItem = "UIRewardItem";

    public const string UILeagueWindow = "UILeagueWindow";

    /// <summary>
    /// The suffixed HUD control names below, such as UICrossHairProject and UIJumpButtonProject,
    /// are distinct from UICrossHair, UIJumpButton, UIMoveJoystick and UIActionButton, which are
    /// declared later without the suffix.
    /// </summary>
    public const string UIScoreWidgetProject = "UIScoreWidgetProject";
    public const string UICrossHairProject = "UICrossHairProject";

    public const string UIPlayerInfoWidgetProject = "UIPlayerInfoWidgetProject";

    public const string UIJumpButtonProject = "UIJumpButtonProject";
    public const string UIZoomButtonProject = "UIZoomButtonProject";
    public const string UIZoomScopeProject = "UIZoomScopeProject";
    public const string UIReloadButtonProject = "UIReloadButtonProject";

	public const string UIMoveJoystickProject = "UIMoveJoystickProject";
	public const string UIActionButtonProject = "UIActionButtonProject";

	/// <summary>
	/// The value repeats the identifier letter for letter. Renaming only the identifier leaves the
	/// text unchanged, while editing the text changes what every caller passes.
	/// </summary>
	public const string UIPlayerHitMessageViewPull = "UIPlayerHitMessageViewPull";

	public const string UIDamageIndicatorHudProject = "UIDamageIndicatorHudProject";

	public const string UICapturePointsHUDProject = "UICapturePointsHUDProject";

	public const string UIPromptArrowLabel = "UIPromptArrowLabel";

    public const string UIPromptsWidget = "UIPromptsWidget";

    public const string UITutorialWidget = "UITutorialWidget";

    public const string UIKillMessageBoxProject = "UIKillMessageBoxProject";

    public const string UIPopUpMessageBoxProject = "UIPopUpMessageBoxProject";

    public const string UIMenuButtonProject = "UIMenuButtonProject";

    public const string UINicknameWindowProject = "UINicknameWindowProject";

    public const string UIRedMistScreenProject = "UIRedMistScreenProject";

    public const string UIRateMeWindowProject = "UIRateMeWindowProject";

    public const string UIFPSIndicator = "UIFPSIndicator";

    public const string UISettingsWindowProject = "UISettingsWindowProject";
    /// <summary>
    /// The battle variant of the settings window is its own value, separate from
    /// UISettingsWindowProject above.
    /// </summary>
    public const string UISettingsBattleWindowProject = "UISettingsBattleWindowProject";

    public const string UIExitPvpWindow = "UIExitPvpWindow";

    public const string UISweetHomeWindow = "UISweetHomeWindow";

    public const string UIClanWindow = "UIClanWindow";

    /// <summary>
    /// TutorialWidget has no UI prefix, unlike UITutorialWidget above. The two values differ by
    /// that prefix alone, which makes them easy to mix up.
    /// </summary>
    public const string TutorialWidget = "TutorialWidget";
    public const string UITutorRewardWindow = "UITutorRewardWindow";

    public const string UICheatsPanel = "UICheatsPanel";

    public const string UILoadingNewsWindow = "UILoadingNewsWindow";

    public const string UIPrivacyWindow = "UIPrivacyWindow";
    public const string UIGotchaInfoWindow = "UIGotchaInfoWindow";

    public const string UIActionButton = "UIActionButton";
    public const string UICrossHair = "UICrossHair";
    public const string UIJumpButton = "UIJumpButton";
    public const string UIMoveJoystick = "UIMoveJoystick";

    /// <summary>
    /// From here on the names carry no Project suffix. Several repeat a suffixed constant above
    /// minus the suffix, but the text differs, so both must be kept if both are used.
    /// </summary>
    public const string UIBankWindow = "UIBankWindow";

    public const string UIChestsWindow = "UIChestsWindow";
    public const string UISelectedChestWindow = "UISelectedChestWindow";
    public const string UIChestInformer = "UIChestInformer";
    /// <summary>
    /// ChestView lacks the UI prefix that its neighbours in the chest group have.
    /// </summary>
    public const string ChestView = "ChestView";

    /// <summary>
    /// From this line to the end, the constants form one run with no blank-line grouping, mixing
    /// generic building blocks with inventory, craft, shop, chat and auth names.
    /// </summary>
    public const string UICloseButton = "UICloseButton";
    public const string UIPopUpMessageBox = "UIPopUpMessageBox";
    public const string UIWindow = "UIWindow";
    public const string UIButton = "UIButton";
    public const string UIDialogWindow = "UIDialogWindow";
    public const string UIGrid = "UIGrid";
    public const string UIBaseSlider = "UIBaseSlider";
    public const string UIMenuTitle = "UIMenuTitle";
    public const string UIWideButtonGreen = "UIWideButtonGreen";
    public const string UIWideButtonYellow = "UIWideButtonYellow";
    public const string UIWindowWithList = "UIWindowWithList";
    public const string UIVersionLabels = "UIVersionLabels";
    public const string UIDebugPanel = "UIDebugPanel";
    public const string UIKillMessageBox = "UIKillMessageBox";
    public const string UIWideButtonOrange = "UIWideButtonOrange";
    public const string UIRayGroup = "UIRayGroup";
    public const string UIBackpackSubwindow = "UIBackpackSubwindow";
    public const string UICraftSlot = "UICraftSlot";
    public const string UICraftSubwindow = "UICraftSubwindow";
    public const string UICraftWindow = "UICraftWindow";
    public const string UIInventoryButton = "UIInventoryButton";
    public const string UIInventorySlot = "UIInventorySlot";
    public const string UIInventoryWindow = "UIInventoryWindow";
    public const string UIBeltPanel = "UIBeltPanel";
    public const string UIBeltPanelSlot = "UIBeltPanelSlot";
    public const string UIRecipeLibraryButton = "UIRecipeLibraryButton";
    public const string UIRecipeLibrarySlot = "UIRecipeLibrarySlot";
    public const string UIRecipeLibraryWindow = "UIRecipeLibraryWindow";
    public const string UIStorageWindow = "UIStorageWindow";
    /// <summary>
    /// UIShoptButton is used as it stands. Its value matches the identifier exactly, so any caller
    /// using this constant sends that same spelling.
    /// </summary>
    public const string UIShoptButton = "UIShoptButton";
    public const string UIShopItemDescription = "UIShopItemDescription";
    public const string UIHideVoxelsSubwindow = "UIHideVoxelsSubwindow";
    public const string UIHideVoxelSlot = "UIHideVoxelSlot";
    public const string UICrystalWidget = "UICrystalWidget";
    public const string UIShopItemsSubwindow = "UIShopItemsSubwindow";
    public const string UIShopItem = "UIShopItem";
    public const string UIShopWindow = "UIShopWindow";
    public const string UISkinsSubwindow = "UISkinsSubwindow";
    public const string UISkinItem = "UISkinItem";
    public const string UIHideVoxelBeltSlot = "UIHideVoxelBeltSlot";
    public const string UIHomeButtonGreen = "UIHomeButtonGreen";
    public const string UILongMessageWindow = "UILongMessageWindow";
    public const string UIMenuButton = "UIMenuButton";
    public const string UIProgressBar = "UIProgressBar";
    public const string UIRateMeWindow = "UIRateMeWindow";
    public const string UIWaitScreen = "UIWaitScreen";
    /// <summary>
    /// The red and white mist screens are declared here, while the black one is UIBlackMistScreen
    /// in PrefabNames. Related names are therefore split across two classes.
    /// </summary>
    public const string UIRedMistScreen = "UIRedMistScreen";
    public const string UIConnectingScreen = "UIConnectingScreen";
    public const string UIRoller = "UIRoller";
    public const string UINicknameWindow = "UINicknameWindow";
    public const string UIWhiteMistScreen = "UIWhiteMistScreen";
    public const string UIBattleStatsCounterWidget = "UIBattleStatsCounterWidget";
    public const string UISkinSelector = "UISkinSelector";
    public const string UIPlayerInfoWidget = "UIPlayerInfoWidget";
    public const string UIScoreWidget = "UIScoreWidget";
    public const string UINickname = "UINickname";
    public const string UICastBarWidget = "UICastBarWidget";
    public const string UISplashScreen = "UISplashScreen";
    public const string UITutorialScreen = "UITutorialScreen";
    public const string UIChatMessage = "UIChatMessage";
    public const string UIChatFullPanel = "UIChatFullPanel";
    public const string UIChatInGamePanel = "UIChatInGamePanel";
    public const string UIAuthConstructorPanel = "UIAuthConstructorPanel";
    public const string UIAuthCreateCharacterPanel = "UIAuthCreateCharacterPanel";
    public const string UITarget = "UITarget";
    public const string UIDeathScreen = "UIDeathScreen";
    public const string UISelectPVPModeWindow = "UISelectPVPModeWindow";
    public const string UILoadSaveVoxelBoxes = "UILoadSaveVoxelBoxes";
    /// <summary>
    /// This is the last constant. A new entry added here should keep the pattern of a value equal
    /// to its identifier, so that the name seen in code matches the text passed.
    /// </summary>
    public const string UILoadVoxelBoxItem = "UILoadVoxelBoxItem";

}
