using System;

namespace EvriNex.Managers
{
    /// <summary>
    /// An artikul put into or taken out of the craft grid cell x, y.
    /// </summary>
    public class CraftSlotAddRemoveArgs : EventArgs
    {
        public CraftSlotAddRemoveArgs(ushort artikul, int x, int y)
        {
            Artikul = artikul;
            this.x = x;
            this.y = y;
        }

        public ushort Artikul { get; private set; }
        public int x { get; private set; }
        public int y { get; private set; }
    }
}
