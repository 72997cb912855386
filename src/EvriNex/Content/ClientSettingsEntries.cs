/*
 * Holds the client's game settings as public fields and refills them from content in Deserialize.
 * Each field starts at a literal default. Deserialize then reads the GameEngineContentKeys entry
 * of the same name and passes that same literal as the second argument. Ints go through TryGetInt,
 * floats through TryGetFloat and strings through TryGetString, so a field's type decides which
 * reader it uses. Each read assigns exactly one field and none looks at another field, and
 * base.Deserialize runs only after all of them are assigned.
 */
namespace EvriNex.Content
{
	using SolleTo.Content;

	/// <summary>
	/// Every setting is a public, writable field, so any holder of an instance can change a value
	/// after Deserialize has filled it.
	/// </summary>
	public class ClientSettingsEntries : ContentItem
	{
		/// <summary>
		/// For every field here, the initializer and the second argument passed for its key in
		/// Deserialize hold the same literal. When changing a default, change both places, or an
		/// instance that was never deserialized will disagree with the literal handed to the
		/// reader.
		/// </summary>
		public int backpackCraftSize = 4;
		public int backpackSize = 16;
		/// <summary>
		/// The game and lobby fields of view come from separate keys, so content can set them
		/// independently; by default they are 45 and 44.
		/// </summary>
		public int cameraFOVGame = 45;
		public int cameraFOVLobby = 44;
		/// <summary>
		/// clickDistanceTreshold is an int and clickTimeTreshold a float, and each goes through the
		/// reader for its own type. Changing a field's type means changing its TryGet call in
		/// Deserialize to match.
		/// </summary>
		public int clickDistanceTreshold = 25;
		public float clickTimeTreshold = 0.25f;
		public float CloudsHeight = 1f;
		/// <summary>
		/// commonslandZip, privateIslandZip and both voxelAtlasBundle fields default to a bare
		/// scheme with no host, so a usable address can only come from content.
		/// </summary>
		public string commonslandZip = "http://";
		/// <summary>
		/// The dayShift default is exactly a quarter of the dayLength default: 216000 × 4 = 864000.
		/// dayLength is a float and dayShift an int, so they come through different readers.
		/// </summary>
		public float dayLength = 864000f;
		public int dayShift = 216000;
		/// <summary>
		/// The three durability types default to 1 for Axe, 2 for Shovel and 3 for Picksxe, each
		/// read from its own key.
		/// </summary>
		public int DurabilityType_Axe = 1;
		public int DurabilityType_Picksxe = 3;
		public int DurabilityType_Shovel = 2;
		/// <summary>
		/// Nothing in this class ties energyMax to energyRefillTime; both are plain ints read one
		/// key at a time.
		/// </summary>
		public int energyMax = 3;
		public int energyRefillTime = 1800;
		/// <summary>
		/// errorBlock and errorTexture share the default 12 but are read from separate keys, so
		/// content can set them apart.
		/// </summary>
		public int errorBlock = 12;
		public int errorTexture = 12;
		/// <summary>
		/// fogColor stays the raw string from content. This class does not parse it, so a malformed
		/// value is stored as it is.
		/// </summary>
		public string fogColor = "6C6665FF";
		/// <summary>
		/// With the defaults, fogLinearStart (75) is half of fogLinearEnd (150). The two are read
		/// independently, so only the content keeps start below end.
		/// </summary>
		public int fogLinearEnd = 150;
		public int fogLinearStart = 75;
		public float gravity = 9.8f;
		public string HelpURL = "http://help.example/";
		public float InteractionDistance = 5f;
		public float interactionMeleeCombatDistance = 2f;
		public float LandingSoundMinimalHeight = 0.5f;
		public float LootItemSize = 0.35f;
		/// <summary>
		/// MessageLimitCount is an int while MessageLimitTime is a float, so although they sit
		/// together they use different readers.
		/// </summary>
		public int MessageLimitCount = 3;
		public float MessageLimitTime = 5f;
		public int Message_UseThat_DeltaHit = 8;
		public int OneLifePriceInCrystals = 5;
		public int panelSize = 6;
		public int pingTimeInterval = 60;
		/// <summary>
		/// The default playerCameraHeight of 1.65 lies 0.15 below the default playerHeight of 1.8.
		/// </summary>
		public float playerCameraHeight = 1.65f;
		/// <summary>
		/// playerFallSpeed is a float and playerMaxFallSpeed an int; with the defaults, 18 sits
		/// below 20.
		/// </summary>
		public float playerFallSpeed = 18f;
		public float playerHeight = 1.8f;
		public float playerInAirMoveRatio = 1f;
		public float playerJumpHeight = 1.05f;
		public int playerMaxFallSpeed = 20;
		public float playerMoveSpeed = 1.5f;
		public float playerRadius = 0.4f;
		public string privateIslandZip = "https://";
		public int PromptsCountInPack = 10;
		public int PromptsPriceInCrystals = 30;
		public int RateBonus = 15;
		public int RateLevel = 5;
		public int RateStars = 3;
		public string RateURL = "https://play.google.com/store/apps/details?id=com.example.game";
		public string RateURLAppStore = "itms://itunes.apple.com/app/idAPP_STORE_ID";
		public string serverUnityVersion = "5.3.2p2";
		public string socialFbUrl = "https://www.facebook.com/ExampleGamePage/";
		public string socialVkUrl = "https://vk.com/examplegamepage";
		/// <summary>
		/// The Sound_ values are ints except Sound_EffectsVolume, Sound_MusicSwitchDelay,
		/// Sound_MusicVolume and Sound_StepDistance, which are floats. Sound_ObjectChange and
		/// Sound_ObjectDropChange both default to 16 but use separate keys.
		/// </summary>
		public int Sound_CastleSound = 47;
		public int Sound_ClickGroup = 1;
		public int Sound_Damage = 4;
		public int Sound_Death = 36;
		public int Sound_DesertSound = 48;
		public float Sound_EffectsVolume = 0.8f;
		public int Sound_LangingGroup = 13;
		public float Sound_MusicSwitchDelay = 5f;
		public float Sound_MusicVolume = 0.5f;
		public int Sound_ObjectChange = 16;
		public int Sound_ObjectDropChange = 16;
		public int Sound_ObjectDropToSlot = 15;
		public int Sound_ObjectTakeFromSlot = 14;
		public int Sound_OpenChest = 52;
		public float Sound_StepDistance = 1.6f;
		public int Sound_WindowCloseGroup = 3;
		public int Sound_WindowOpenGroup = 2;
		/// <summary>
		/// spawnPosition and spawnRotation hold three numbers separated by semicolons. They stay
		/// strings here, and nothing in this class splits them.
		/// </summary>
		public string spawnPosition = "0;0;0";
		public string spawnRotation = "0;180;0";
		public int startingCrystalsCount = 40;
		public int startingPromptsCount = 10;
		public int storageSize = 16;
		/// <summary>
		/// targetDistanceMin (1) and targetDistanceMax (30), like visibilityDistanceStart and
		/// visibilityDistanceMax (both 200), are read one key at a time with no check between the
		/// two values of a pair.
		/// </summary>
		public int targetDistanceMax = 30;
		public int targetDistanceMin = 1;
		public int timeToSaveInterval = 10;
		public int visibilityDistanceMax = 200;
		public int visibilityDistanceStart = 200;
		public string voxelAtlasBundle = "https://";
		public string voxelAtlasBundleAndroid = "https://";
		public float voxelHandDamage = 0.2f;
		public float voxelNonInstrumentDamage = 0.2f;
		public int workbenchCraftSize = 9;

		/// <summary>
		/// Overwrites the fields from content, one key per field, and calls the base last so that
		/// the base step runs after every field holds its read value.
		/// </summary>
		public override void Deserialize()
		{
			this.backpackCraftSize = this.TryGetInt(GameEngineContentKeys.backpackCraftSize, 4);
			this.backpackSize = this.TryGetInt(GameEngineContentKeys.backpackSize, 16);
			this.cameraFOVGame = this.TryGetInt(GameEngineContentKeys.cameraFOVGame, 45);
			this.cameraFOVLobby = this.TryGetInt(GameEngineContentKeys.cameraFOVLobby, 44);
			this.clickDistanceTreshold = this.TryGetInt(GameEngineContentKeys.clickDistanceTreshold, 25);
			this.clickTimeTreshold = this.TryGetFloat(GameEngineContentKeys.clickTimeTreshold, 0.25f);
			this.CloudsHeight = this.TryGetFloat(GameEngineContentKeys.CloudsHeight, 1f);
			this.commonslandZip = this.TryGetString(GameEngineContentKeys.commonslandZip, "http://");
			this.dayLength = this.TryGetFloat(GameEngineContentKeys.dayLength, 864000f);
			this.dayShift = this.TryGetInt(GameEngineContentKeys.dayShift, 216000);
			this.DurabilityType_Axe = this.TryGetInt(GameEngineContentKeys.DurabilityType_Axe, 1);
			this.DurabilityType_Picksxe = this.TryGetInt(GameEngineContentKeys.DurabilityType_Picksxe, 3);
			this.DurabilityType_Shovel = this.TryGetInt(GameEngineContentKeys.DurabilityType_Shovel, 2);
			this.energyMax = this.TryGetInt(GameEngineContentKeys.energyMax, 3);
			this.energyRefillTime = this.TryGetInt(GameEngineContentKeys.energyRefillTime, 1800);
			this.errorBlock = this.TryGetInt(GameEngineContentKeys.errorBlock, 12);
			this.errorTexture = this.TryGetInt(GameEngineContentKeys.errorTexture, 12);
			this.fogColor = this.TryGetString(GameEngineContentKeys.fogColor, "6C6665FF");
			this.fogLinearEnd = this.TryGetInt(GameEngineContentKeys.fogLinearEnd, 150);
			this.fogLinearStart = this.TryGetInt(GameEngineContentKeys.fogLinearStart, 75);
			this.gravity = this.TryGetFloat(GameEngineContentKeys.gravity, 9.8f);
			this.HelpURL = this.TryGetString(GameEngineContentKeys.HelpURL, "http://help.example/");
			this.InteractionDistance = this.TryGetFloat(GameEngineContentKeys.InteractionDistance, 5f);
			this.interactionMeleeCombatDistance = this.TryGetFloat(GameEngineContentKeys.interactionMeleeCombatDistance, 2f);
			this.LandingSoundMinimalHeight = this.TryGetFloat(GameEngineContentKeys.LandingSoundMinimalHeight, 0.5f);
			this.LootItemSize = this.TryGetFloat(GameEngineContentKeys.LootItemSize, 0.35f);
			this.MessageLimitCount = this.TryGetInt(GameEngineContentKeys.MessageLimitCount, 3);
			this.MessageLimitTime = this.TryGetFloat(GameEngineContentKeys.MessageLimitTime, 5f);
			this.Message_UseThat_DeltaHit = this.TryGetInt(GameEngineContentKeys.Message_UseThat_DeltaHit, 8);
			this.OneLifePriceInCrystals = this.TryGetInt(GameEngineContentKeys.OneLifePriceInCrystals, 5);
			this.panelSize = this.TryGetInt(GameEngineContentKeys.panelSize, 6);
			this.pingTimeInterval = this.TryGetInt(GameEngineContentKeys.pingTimeInterval, 60);
			this.playerCameraHeight = this.TryGetFloat(GameEngineContentKeys.playerCameraHeight, 1.65f);
			this.playerFallSpeed = this.TryGetFloat(GameEngineContentKeys.playerFallSpeed, 18f);
			this.playerHeight = this.TryGetFloat(GameEngineContentKeys.playerHeight, 1.8f);
			this.playerInAirMoveRatio = this.TryGetFloat(GameEngineContentKeys.playerInAirMoveRatio, 1f);
			this.playerJumpHeight = this.TryGetFloat(GameEngineContentKeys.playerJumpHeight, 1.05f);
			this.playerMaxFallSpeed = this.TryGetInt(GameEngineContentKeys.playerMaxFallSpeed, 20);
			this.playerMoveSpeed = this.TryGetFloat(GameEngineContentKeys.playerMoveSpeed, 1.5f);
			this.playerRadius = this.TryGetFloat(GameEngineContentKeys.playerRadius, 0.4f);
			this.privateIslandZip = this.TryGetString(GameEngineContentKeys.privateIslandZip, "https://");
			this.PromptsCountInPack = this.TryGetInt(GameEngineContentKeys.PromptsCountInPack, 10);
			this.PromptsPriceInCrystals = this.TryGetInt(GameEngineContentKeys.PromptsPriceInCrystals, 30);
			this.RateBonus = this.TryGetInt(GameEngineContentKeys.RateBonus, 15);
			this.RateLevel = this.TryGetInt(GameEngineContentKeys.RateLevel, 5);
			this.RateStars = this.TryGetInt(GameEngineContentKeys.RateStars, 3);
			this.RateURL = this.TryGetString(GameEngineContentKeys.RateURL, "https://play.google.com/store/apps/details?id=com.example.game");
			this.RateURLAppStore = this.TryGetString(GameEngineContentKeys.RateURLAppStore, "itms://itunes.apple.com/app/idAPP_STORE_ID");
			this.serverUnityVersion = this.TryGetString(GameEngineContentKeys.serverUnityVersion, "5.3.2p2");
			this.socialFbUrl = this.TryGetString(GameEngineContentKeys.socialFbUrl, "https://www.facebook.com/ExampleGamePage/");
			this.socialVkUrl = this.TryGetString(GameEngineContentKeys.socialVkUrl, "https://vk.com/examplegamepage");
			this.Sound_CastleSound = this.TryGetInt(GameEngineContentKeys.Sound_CastleSound, 47);
			this.Sound_ClickGroup = this.TryGetInt(GameEngineContentKeys.Sound_ClickGroup, 1);
			this.Sound_Damage = this.TryGetInt(GameEngineContentKeys.Sound_Damage, 4);
			this.Sound_Death = this.TryGetInt(GameEngineContentKeys.Sound_Death, 36);
			this.Sound_DesertSound = this.TryGetInt(GameEngineContentKeys.Sound_DesertSound, 48);
			this.Sound_EffectsVolume = this.TryGetFloat(GameEngineContentKeys.Sound_EffectsVolume, 0.8f);
			this.Sound_LangingGroup = this.TryGetInt(GameEngineContentKeys.Sound_LangingGroup, 13);
			this.Sound_MusicSwitchDelay = this.TryGetFloat(GameEngineContentKeys.Sound_MusicSwitchDelay, 5f);
			this.Sound_MusicVolume = this.TryGetFloat(GameEngineContentKeys.Sound_MusicVolume, 0.5f);
			this.Sound_ObjectChange = this.TryGetInt(GameEngineContentKeys.Sound_ObjectChange, 16);
			this.Sound_ObjectDropChange = this.TryGetInt(GameEngineContentKeys.Sound_ObjectDropChange, 16);
			this.Sound_ObjectDropToSlot = this.TryGetInt(GameEngineContentKeys.Sound_ObjectDropToSlot, 15);
			this.Sound_ObjectTakeFromSlot = this.TryGetInt(GameEngineContentKeys.Sound_ObjectTakeFromSlot, 14);
			this.Sound_OpenChest = this.TryGetInt(GameEngineContentKeys.Sound_OpenChest, 52);
			this.Sound_StepDistance = this.TryGetFloat(GameEngineContentKeys.Sound_StepDistance, 1.6f);
			this.Sound_WindowCloseGroup = this.TryGetInt(GameEngineContentKeys.Sound_WindowCloseGroup, 3);
			this.Sound_WindowOpenGroup = this.TryGetInt(GameEngineContentKeys.Sound_WindowOpenGroup, 2);
			this.spawnPosition = this.TryGetString(GameEngineContentKeys.spawnPosition, "0;0;0");
			this.spawnRotation = this.TryGetString(GameEngineContentKeys.spawnRotation, "0;180;0");
			this.startingCrystalsCount = this.TryGetInt(GameEngineContentKeys.startingCrystalsCount, 40);
			this.startingPromptsCount = this.TryGetInt(GameEngineContentKeys.startingPromptsCount, 10);
			this.storageSize = this.TryGetInt(GameEngineContentKeys.storageSize, 16);
			this.targetDistanceMax = this.TryGetInt(GameEngineContentKeys.targetDistanceMax, 30);
			this.targetDistanceMin = this.TryGetInt(GameEngineContentKeys.targetDistanceMin, 1);
			this.timeToSaveInterval = this.TryGetInt(GameEngineContentKeys.timeToSaveInterval, 10);
			this.visibilityDistanceMax = this.TryGetInt(GameEngineContentKeys.visibilityDistanceMax, 200);
			this.visibilityDistanceStart = this.TryGetInt(GameEngineContentKeys.visibilityDistanceStart, 200);
			this.voxelAtlasBundle = this.TryGetString(GameEngineContentKeys.voxelAtlasBundle, "https://");
			this.voxelAtlasBundleAndroid = this.TryGetString(GameEngineContentKeys.voxelAtlasBundleAndroid, "https://");
			this.voxelHandDamage = this.TryGetFloat(GameEngineContentKeys.voxelHandDamage, 0.2f);
			this.voxelNonInstrumentDamage = this.TryGetFloat(GameEngineContentKeys.voxelNonInstrumentDamage, 0.2f);
			this.workbenchCraftSize = this.TryGetInt(GameEngineContentKeys.workbenchCraftSize, 9);
			// Keep this call after the reads; moving it earlier would run the base step before
			// these fields are filled.
			base.Deserialize();
		}
	}
}
