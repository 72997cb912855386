/*
 * Holds three string constants for hand item types, each equal to its own name.
 */
using UnityEngine;

namespace EvriNex.Player
{
    public class MyPlayerHandItemType
    {
        public const string Instrument = "Instrument";
        public const string Voxel = "Voxel";
        public const string IconBillboard = "IconBillboard";
    }
}
