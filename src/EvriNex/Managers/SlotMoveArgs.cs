using System;

namespace EvriNex.Managers
{
    /// <summary>
    /// Структура с данными события перемещения предмета из одного слота
    /// в другой
    /// </summary>
    public class SlotMoveArgs : System.EventArgs
    {
        /// <summary>
        /// All properties are set only here, so a handler cannot alter the move other subscribers
        /// see.
        /// </summary>
        public SlotMoveArgs (string slotFrom, string slotTo, ushort artikul, int count)
        {
            SlotFrom = slotFrom;
            SlotTo = slotTo;
            Artikul = artikul;
            Count = count;
        }
        public string SlotFrom { get; private set; }
        public string SlotTo { get; private set; }
        public ushort Artikul { get; private set; }
        public int Count { get; private set; }
    }
}
