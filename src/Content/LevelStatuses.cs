/*
 * Builds runtime level data from a LocationsEntries content row and tracks the player's progress
 * on that level. Level's constructor copies the entry's fields, derives timer warning thresholds,
 * then scans the global location-object and bonus tables to gather the chests and bonus lists that
 * belong to its id. LevelStatus holds progress: SetSaveData loads it from a save, GetSaveData
 * writes it back, and OnLevelStarted and CompleteLevel update it during play. Chest pairs a taken
 * flag with its rewards, and the flag is reset at each level start.
 */
using System.Collections.Generic;
using UnityEngine;
using SolleTo.Infrastructure;
using EvriNex.Content;
using SolleTo.Sounds;


namespace Content {
    public class LevelStatus {
        public int levelId;
        public bool isCompleted;
        public int stars;
        public int levelTime;
        public int triesCount;
        public int successfulTriesCount;

        public LevelStatus (int id) {
            levelId = id;
        }

        public bool IsFirstTry
        {
            // OnLevelStarted increments triesCount before play, so this is true during and after
            // the first attempt only.
            get { return triesCount == 1; }
        }

        public bool GotStars
        {
            get { return stars > 0; }
        }
    }

    public class Chest {
        public bool isTaken;
        public List<BonusItem> rewards = new List<BonusItem>();
    }

    public class Level {
        public List<BonusItem> startBonuses = new List<BonusItem>();
        public List<BonusItem> rewardBonuses = new List<BonusItem>();

        public Level (LocationsEntries entry) {
            locationEntry = entry;
            MapFileURL = entry.GetFullMapPath();
            MapFileShort = entry.map_file;
            EnergyCost = entry.energy;
            Title = entry.title;
            Description = entry.description;
            TaskDescription = entry.task_description;
            Id = entry.id;
            LoseTime = entry.timer;
            // Both thresholds use integer math on LoseTime, so a timer of 130 gives DangerousTime
            // 97 and CriticalTime 117.
            DangerousTime = LoseTime * 75 / 100;
            CriticalTime = LoseTime * 90 / 100;
            Star2Time = entry.stars2_time;
            LevelSortingId = entry.sort_val;

            // Spawn position and rotation are stored as text with ';' between components.
            SpawnPosition = Vector3Utils.SafeParse(entry.spawn_position, ';');
            SpawnRotation = Vector3Utils.SafeParse(entry.spawn_rotation, ';');
            // Status starts with this level's Id, so CompleteLevel's id check passes until
            // SetSaveData overwrites levelId.
            Status = new LevelStatus(Id);

            // FillChests matches location objects by Id, so it must run after Id is assigned.
            FillChests();
            FillBonuses(entry.start_bonus_id, startBonuses);
            FillBonuses(entry.reward_bonus_id, rewardBonuses);
            // If the group is not found in LocationGroups, GroupSortingId stays 0.
            FillSortingId(entry.group_id);
        }

        public LocationsEntries locationEntry { get; private set; }
        public int Id { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public string TaskDescription { get; private set; }
        public int EnergyCost { get; private set; }
        public string MapFileShort { get; private set; }
        public string MapFileURL { get; private set; }
        public string MapMeshURL { get; private set; }
        public Vector3 SpawnPosition { get; private set; }
        public Vector3 SpawnRotation { get; private set; }
        public int LoseTime { get; private set; }
        public int DangerousTime { get; private set; }
        public int CriticalTime { get; private set; }
        public int Star2Time { get; private set; }

        // for sorting level in map
        public float LevelSortingId { get; private set; }
        
        // for sorting level in map group
        public float GroupSortingId { get; private set; }

        public Chest SecretChest { get; private set; }
        public Dictionary<int, Chest> Chests { get; private set; }

        public bool IsLocked { get; set; }
        public LevelStatus Status { get; private set; }

        public bool CanDig
        {
            // Only the low byte of flags is read; bits 0, 1 and 2 drive CanDig, CanBuild and
            // CanDigHand.
            get { return BitMath.GetBit((byte)this.locationEntry.flags, 0); }
        }

        public bool CanBuild
        {
            get { return BitMath.GetBit((byte)this.locationEntry.flags, 1); }
        }
        
        public bool CanDigHand
        {
            get { return BitMath.GetBit((byte)this.locationEntry.flags, 2); }
        }

        public void SetSaveData (LevelSaveData levelSaveData,  int saveFileVersion) {
            Status.levelId = levelSaveData.id;
            Status.isCompleted = levelSaveData.isCompleted;
            Status.stars = levelSaveData.stars;
            Status.levelTime = levelSaveData.bestTimeStamp;
            Status.triesCount = levelSaveData.triesCount;
            Status.successfulTriesCount = levelSaveData.successfulTriesCount;

            // Saves with version 0 are treated as completed with one try and one success,
            // overriding the stored values.
            if (saveFileVersion == 0) {
                Status.isCompleted = true;
                Status.triesCount = 1;
                Status.successfulTriesCount = 1;
            }
        }

        public LevelSaveData GetSaveData () {
            var result = new LevelSaveData();
            result.id = Id;
            result.isCompleted = Status.isCompleted;
            result.stars = Status.stars;
            result.bestTimeStamp = Status.levelTime;
            result.triesCount = Status.triesCount;
            result.successfulTriesCount = Status.successfulTriesCount;
            return result;
        }

        public void OnLevelStarted () {
            // Chests are reset so their rewards can be taken again on every attempt.
            foreach (var chest in Chests.Values) {
                chest.isTaken = false;
            }
            SecretChest.isTaken = false;

            Status.triesCount += 1;
            SoundProvider.SoundAmbientGroup(locationEntry.sound_group_id);
        }

        /// <summary>
        /// level completed
        /// </summary>
        /// <param name="newLevelStatus">New status</param>
        public void CompleteLevel (LevelStatus newLevelStatus) {
            // A status for a different level is logged and ignored, leaving this level unchanged.
            if (Status.levelId != newLevelStatus.levelId) {
                Log.Error(string.Format("levelStatus id mismatch current {0} new {1}", Status.levelId, newLevelStatus.levelId));
                return;
            }

            // Stars only rise: a best of 2 with a new result of 1 keeps 2.
            if (Status.stars < newLevelStatus.stars) {
                Status.stars = newLevelStatus.stars;
            }

            // A levelTime of 0 means no best time yet, so the first result is always taken; after
            // that only a smaller time replaces it, e.g. best 90 and new 75 gives 75.
            if (Status.levelTime == 0 || Status.levelTime > newLevelStatus.levelTime) {
                Status.levelTime = newLevelStatus.levelTime;
            }

            Status.successfulTriesCount += 1;
            // The passed status is also marked completed, so the caller sees the same flag.
            Status.isCompleted = newLevelStatus.isCompleted = true;
        }

        /// <summary>
        /// Scans every location object; regular chests are keyed by object id, and Dictionary.Add
        /// throws if an id repeats. All secret-chest objects of the level merge their rewards into
        /// the single SecretChest.
        /// </summary>
        private void FillChests () {
            SecretChest = new Chest ();
            Chests = new Dictionary<int, Chest> ();

            foreach (var entry in ContentMap.LocationObjects.Values) {
                if (entry.location_id == Id) {
                    if (entry.type_id == ContentMap.GameConstants.CHEST) {
                        var chest = new Chest ();

                        FillBonuses (entry.chest_bonus_id, chest.rewards);

                        Chests.Add (entry.id, chest);
                    } else if (entry.type_id == ContentMap.GameConstants.SECRET_CHEST) {
                        FillBonuses (entry.chest_bonus_id, SecretChest.rewards);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one BonusItem for every BonusItems row whose bonus_id matches, so several rows
        /// give several items and no match leaves the list unchanged. The whole table is scanned on
        /// each call.
        /// </summary>
        private void FillBonuses (int bonusId, List<BonusItem> bonusesList) {

            foreach (var bonusEntry in GameEngineContentMap.BonusItems.Values) {
                if (bonusEntry.bonus_id == bonusId) {
                    var bonusItem = new BonusItem(bonusEntry.type_id, bonusEntry.field, bonusEntry.value, bonusEntry.value2, bonusEntry.flags, string.Empty);
                    bonusesList.Add(bonusItem);
                }
            }

        }

        private void FillSortingId (int groupId) {
            LocationGroupsEntries locationGroupEntry;
            if (ContentMap.LocationGroups.TryGetValue(groupId, out locationGroupEntry)) {
                GroupSortingId = locationGroupEntry.sort_val;
            }
        }
    }
}
