/*
 * Integer ids for loading stages in two ranges, 1 to 7 and 31 to 36. All collects every id
 * declared here, in declaration order, for code that needs to walk the whole set.
 */
using UnityEngine;
using UnityEngine.Events;
using SolleTo.Utils;
using EvriNex.Managers;
using EvriNex.Player;
using Game;

namespace Game
{
    public class LoadingProgress
    {
        public const int ENTER_INIT = 1;
        public const int ENTER_LOGIC_LOADED = 2;
        public const int VOXEL_ROOM_INIT = 3;
        public const int TUTORIAL_MANAGER_CTR = 4;
        public const int VOXEL_ROOM_START_QUEUE = 5;
        public const int LOAD_ALL_GRAPHICS = 6;
        public const int VOXEL_ROOM_CLEAR = 7;


        public const int VOXEL_ENGINE_LOADED = 31;
        public const int GUI_ATLAS_LOADED = 32;
        public const int ANIMATIONS_LOADED = 33;
        public const int HUD_LOADED = 34;

        public const int AUTH_STARTED = 35;
        public const int AUTH_COMPLETED = 36;

        /// <summary>
        /// A new stage constant must also be added here, or code iterating All will not see it; the
        /// array currently holds 13 entries.
        /// </summary>
        public static readonly int[] All = new[]
        {
            ENTER_INIT,
            ENTER_LOGIC_LOADED,
            VOXEL_ROOM_INIT,
            TUTORIAL_MANAGER_CTR,
            VOXEL_ROOM_START_QUEUE,
            LOAD_ALL_GRAPHICS,
            VOXEL_ROOM_CLEAR,
            VOXEL_ENGINE_LOADED,
            GUI_ATLAS_LOADED,
            ANIMATIONS_LOADED,
            HUD_LOADED,
            AUTH_STARTED,
            AUTH_COMPLETED
        };
    }
}
