using EvriNex.Content;
using SolleTo.Infrastructure.FileSystem;
using UnityEngine;

namespace EvriNex.Chests
{
    public enum RewardChestType
    {
        Normal,
        Ads,
        Assassins
    }

    /// <summary>
    /// Locked: waits in its slot; Opening: started, its timer runs; Taking: ready to be taken.
    /// </summary>
    public enum RewardChestState
    {
        Locked,
        Opening,
        Taking
    }

    /// <summary>
    /// One chest of the player: the slot it sits in, its artikul, timing and model.
    /// </summary>
    public class RewardChest
    {
        public int slotId;
        public int artikulId;
        public ArtikulsEntries artikul;
        public RewardChestType type;
        public RewardChestState state;
        /// <summary>
        /// Server time the opening started at, 0 while locked.
        /// </summary>
        public int startTime;
        public int timeToOpen;
        public int boostPrice;
        public int bonusId;
        public string itemName;
        public string iconPath;
        public FileHolder fileHolder;
        public GameObject modelInstance;
        public ChestView view;
    }
}
