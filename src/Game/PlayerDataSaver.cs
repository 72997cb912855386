/*
 * Holds the player's save as one encoded file, PersistanceBlockRoom, with a key derived from the
 * device UDID. Init resolves the managers, derives the key and loads, creating an empty
 * PlayerSaveData when nothing can be read. FillData then pushes the data into the managers and
 * enables saving, and SaveData pulls fresh state back out and writes it. Before FillData runs,
 * Save does nothing, so the file on disk stays as it was.
 */
using SolleTo.Utils;
using UnityEngine;
using SolleTo;
using CodeStage.AntiCheat.ObscuredTypes;
using EvriNex.Managers;
using EvriNex.Logic;
using EvriNex.Models;
using DG.Tweening;
using Game;
using Prime31;
using EvriNex;
using EvriNex.Player;
using CraftyMultiplayerEngine;

namespace Game
{
	public class PlayerDataSaver : PermanentSingleton
	{
		/// <summary>
		/// SaveData always stamps the newest version, and FillData hands the stored number to the
		/// managers.
		/// </summary>
		public const int SAVE_VERSION_00 = 0;
		public const int SAVE_VERSION_01_PROMPTS = 1;
		public const int SAVE_VERSION_02_TUTORIAL = 2;

		private SlotManager slotManager_;
		private LevelsManager levelsManager_;
		private PlayerDataManager playerDataManager_;
		private string encryptedKey_;

		private bool dataLoaded_;

		private string saveFileName = "PersistanceBlockRoom";

	
		
		public PlayerSaveData PlayerSaveData { get; private set; }

		public override void Init()
		{
			SingletonManager.TryGet(out slotManager_);
			SingletonManager.TryGet(out levelsManager_);
			SingletonManager.TryGet(out playerDataManager_);

			// A file written under another UDID will not decode to the same text; if parsing then
			// fails, Load falls back to an empty object.
			encryptedKey_ = ObscuredString.EncryptDecrypt(playerDataManager_.UDID);

			Load();
		}

		public void FillData()
		{
			playerDataManager_.SetSaveData(PlayerSaveData.mainSaveData, PlayerSaveData.saveFileVersion);

			// Levels and slots are applied only when present, unlike in a fresh object; main data
			// is passed on even when null.
			if (PlayerSaveData.levelsSaveData != null)
				levelsManager_.SetSaveData(PlayerSaveData.levelsSaveData, PlayerSaveData.saveFileVersion);


			if (PlayerSaveData.slotsArray != null)
			{
				SlotLogic.InitSlots(slotManager_.slots);
				SlotLogic.FillSlotsFromArray(slotManager_.slots, PlayerSaveData.slotsArray);
				slotManager_.UpdateSlotsView();
			}

			DataStorage.lobbyPrevPosition = PlayerSaveData.playerLobbyPosition;
			DataStorage.lobbyPrevnRotation = PlayerSaveData.playerLobbyRotation;

			dataLoaded_ = true;
		}

		public void SaveData()
		{
			PlayerSaveData.saveFileVersion = SAVE_VERSION_02_TUTORIAL;
			PlayerSaveData.mainSaveData = playerDataManager_.GetSaveData();
			PlayerSaveData.levelsSaveData = levelsManager_.GetSaveData();
			PlayerSaveData.slotsArray = SlotLogic.SlotsToArray(slotManager_.slots);
			// A zero lobby position is not written, so the position from the last load or save
			// stays in the file.
			if (DataStorage.lobbyPrevPosition != Vector3.zero)
			{
				PlayerSaveData.playerLobbyPosition = DataStorage.lobbyPrevPosition;
				PlayerSaveData.playerLobbyRotation = DataStorage.lobbyPrevnRotation;
			}

			Save();
		}

		public void ResetSaveDate()
		{
			// Replaces memory at once, but the file is rewritten only once FillData has run.
			PlayerSaveData = new PlayerSaveData();
			Save();
		}

		private void Save()
		{
			if (dataLoaded_)
			{
				DataSaver.Save(PlayerSaveData, saveFileName, encryptedKey_);
			}
		}

		private void Load()
		{
			PlayerSaveData = DataSaver.Load<PlayerSaveData>(saveFileName, encryptedKey_);
			if (PlayerSaveData == null)
			{
				PlayerSaveData = new PlayerSaveData();
			}
		}
	}
}
