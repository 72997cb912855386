using CodeStage.AntiCheat.ObscuredTypes;

namespace EvriNex.Models
{
    /// <summary>
    /// One cell of a slot grid: the artikul it holds, how many, its ammo and wear. The name is the
    /// grid's character plus the index ("p0", "r3").
    /// </summary>
    public class SlotData
    {
        public int index;
        public string name;
        public char slotType;

        public ushort artikul;
        public ObscuredInt count;
        public ObscuredInt ammo;
        public ObscuredInt allAmmo;
        public int wear;
        public int wearMax;

        public bool isTemp;
        public bool isGrenade;
        public bool isCraft;
        public bool isAvailableRealoadAmmo;

        // Craft grid cell and the artikul a recipe expects there.
        public int x;
        public int y;
        public ushort ghostArtikul;

        public InventoryUISlot slotView;

        public bool IsEmpty
        {
            get { return artikul == 0; }
        }

        public bool IsGhostEmpty
        {
            get { return ghostArtikul == 0; }
        }

        /// <summary>
        /// Only items with a durability wear out.
        /// </summary>
        public bool IsWear
        {
            get { return wearMax > 0; }
        }
    }
}
