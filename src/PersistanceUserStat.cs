/*
 * A serializable set of per-user integer counters for lobby visits, fights, kit changes, ad views,
 * shop actions and purchases. It contains no logic, and every counter starts at zero.
 */
using System;

/// <summary>
/// [Serializable] lets attribute-aware serializers such as Unity's JsonUtility write and read the
/// public fields by name, so renaming a field stops its saved value from loading.
/// </summary>
[Serializable]
public class PersistanceUserStat
{
    public int lobbyEnterCount;
    public int lobbyEnterAfterBattleCount;
    public int fightEnterCount;
    public int fightLoadCount;
    
    public int fightEndCount;
    public int fightWinCount;
    public int fightLoseCount;
    public int pushButtonBattleoverCount;

    public int kit1ChangeCount;
    public int kit2ChangeCount;
    public int kit3ChangeCount;

    public int adViewCount;

    public int upgradeWeaponCount;
    public int upgradeArmorCount;
    public int buyGrenadeCount;
    public int buyAidKitCount;
    public int buyWeaponCount;
    public int buyArmorCount;
    public int buyAmuletCount;
    public int bankPurchaseCount;

    public int monkeyDetectCount;
}
