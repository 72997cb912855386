/*
 * Holds one shop entry as its type, its content row and a store price string.
 */
using EvriNex.Banking;
using Content;
using UnityEngine;

namespace EvriNex.Banking
{
    public class StoreInAppProject
    {
        public BankInappType type;
        public InappsEntries data;
        public string price;
    }
}
