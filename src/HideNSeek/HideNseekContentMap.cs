/*
 * Holds hide-and-seek content statically: one settings entry, plus voxel entries in a dictionary
 * keyed by integer.
 */
using System.Collections.Generic;
using SolleTo.Content;
using EvriNex;
using UnityEngine;

namespace HideNSeek
{
    public class HideNseekContentMap : ContentMapBase
    {
        public static HideSeekSettingsEntries HideSeekSettings;
        public static Dictionary<int, HideVoxelsEntries> HideVoxels;
        public override void Deserialize()
        {
        }
    }
}
