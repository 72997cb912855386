namespace Game.Tutorial
{
    /// <summary>
    /// Where a tutorial label sits beside its target.
    /// </summary>
    public enum TutorialAnchor
    {
        Center,
        Left,
        Right,
        Side
    }

    /// <summary>
    /// Ids of the TutorialElementId markers on the screens' widgets.
    /// </summary>
    public enum TytorialElementIDS
    {
        None = 0,
        LobbyInventoryButton = 1,
        LobbyPVPButton = 2,
        ShopToUpgradeButton = 3,
        ShopUpgradeButton = 4
    }

    /// <summary>
    /// What happened in the game, as the tutorial hints hear it (TutorialController.ProcessEvent).
    /// </summary>
    public enum TutorialEventType
    {
        None,
        EnterLobby,
        EnterInventory,
        EnterShop,
        EnterShopUpgrade,
        EnterShopEquip,
        EnterBattle,
        LobbyPushFightButton,
        InventoryKitSelected,
        ShopPushUpgradeButton,
        BattlePlayerMinHealthAchieved,
        BattlePlayerHealthRestored,
        BattlePlayerUseAidConsumable,
        BattlePlayerTargetEnemy,
        BattlePlayerTargetNotEnemy,
        BattlePlayerUseGrenade,
        BattlePlayerOutOfAllAmmo,
        BattlePlayerChoseNewWeapon,
        BattlePlayerHoldWeaponButton,
        BattlePlayerReleaseWeaponButton
    }
}
