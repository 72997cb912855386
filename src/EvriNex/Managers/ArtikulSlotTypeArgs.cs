/*
 * Event payload that pairs an ArtikulStorageType with an artikul id, both stored in public fields
 * by the constructor.
 */
using System;
using EvriNex.Logic;

namespace EvriNex.Managers
{
    public class ArtikulSlotTypeArgs : System.EventArgs
    {
        public ArtikulStorageType type;
        public int artikulId;

        public ArtikulSlotTypeArgs (ArtikulStorageType type, int artikulId)
        {
            this.type = type;
            this.artikulId = artikulId;
            this.artikulId = artikulId;
        }
    }
}
