/*
 * Carries, as event data, one drop of items into the world: the artikul id and count, where they
 * land, the source reference, whether a player or the craft grid dropped them, their wear and
 * whether they are temporary.
 */
using System;
using UnityEngine;

namespace EvriNex.Managers
{
    /// <summary>
    /// Items thrown out of a slot (or the craft grid) to become loot in the world.
    /// </summary>
    public class DropItemToLootArgs : EventArgs
    {
        /// <summary>
        /// Every value is set here only; the private setters keep the arguments unchanged for each
        /// handler of the event.
        /// </summary>
        public DropItemToLootArgs(ushort articulId, int count, Vector3 position, string fromRef, bool isDropFromPlayer, bool isDropFromCraft, int wear, bool isTemp)
        {
            ArticulId = articulId;
            Count = count;
            Position = position;
            FromRef = fromRef;
            IsDropFromPlayer = isDropFromPlayer;
            IsDropFromCraft = isDropFromCraft;
            Wear = wear;
            IsTemp = isTemp;
        }

        public ushort ArticulId { get; private set; }
        public int Count { get; private set; }
        public Vector3 Position { get; private set; }
        public string FromRef { get; private set; }
        public bool IsDropFromPlayer { get; private set; }
        public bool IsDropFromCraft { get; private set; }
        public int Wear { get; private set; }
        public bool IsTemp { get; private set; }
    }
}
