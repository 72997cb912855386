/*
 * PlayerSaveData is the root object that PlayerDataSaver encodes to disk, holding a version, main
 * progress, slots, levels, ads chest entries and the lobby pose. Every class uses public fields
 * and [Serializable] so JsonUtility includes them.
 */
using EvriNex.Models;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using EvriNex.Logic;
using UnityEngine;

[Serializable]
public class PlayerSaveData
{
	/// <summary>
	/// A new object leaves this at 0, SAVE_VERSION_00; SaveData writes SAVE_VERSION_02_TUTORIAL.
	/// </summary>
	public int saveFileVersion;
	public MainSaveData mainSaveData;
	public SlotData[] slotsArray;
	public LevelSaveData[] levelsSaveData;
	public AdsChestSaveData[] adsChestSaveData;
	public Vector3 playerLobbyPosition;
	public Vector3 playerLobbyRotation;
}

[Serializable]
public class MainSaveData
{
	public int userId;

	public int promptsCurrent;
	public int crystalsCurrent;

	public int energyCurrent;
	public int energyMax;
	public int energyTimeStamp;

	public bool RateShowed;
	public int RateTimeStamp;
	public int RateRefused;

	public bool isTutorialCompleted;

	public int preferredGameMode;

	public int lastPayTime;
}

[Serializable]
public class LevelSaveData
{
	public int id;
	public int stars;
	public int bestTimeStamp;
	public bool isCompleted;
	public int triesCount;
	public int successfulTriesCount;
}

[Serializable]
public class AdsChestSaveData
{
	public string pos;
	public int lastTimeStamp;
}
