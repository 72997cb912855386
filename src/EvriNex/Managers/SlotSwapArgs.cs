using System;

namespace EvriNex.Managers
{
    /// <summary>
    /// Структура с данными события обмена данных предметов из двух слотов
    /// </summary>
    public class SlotSwapArgs : System.EventArgs
    {
        /// <summary>
        /// Carries only the two slot ids, with no item or count.
        /// </summary>
        public SlotSwapArgs(string slotFrom, string slotTo)
        {
            SlotFrom = slotFrom;
            SlotTo = slotTo;
        }
        public string SlotFrom { get; private set; }
        public string SlotTo { get; private set; }
    }
}
