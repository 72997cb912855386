/*
 * Uses the artikul in the selected slot to decide whether a voxel can be placed and what damage,
 * delay and projectile flag a tool hit has. It falls back to the hand artikul loaded in
 * OnDataLoaded, and UpdateSelectedSlot must supply the id first.
 */
using CraftyVoxelEngine;
using EvriNex.Content;

namespace EvriNex
{
    public class DurabilityType
    {
        public const int Wood = 1;
        public const int Dirt = 2;
        public const int Rock = 3;
        public const int HardRock = 4;
        public const int Wool = 5;
        public const int Plant = 6;
        public const int Water = 7;
        public const int Universal = 8;
    }
    
    public class InstrumentInteraction : Singleton
    {
        private ArtikulsEntries hand_;
        private int selectedArticulId_;

        public int HandDamage => hand_.damage;

        public override void OnDataLoaded()
        {
            hand_ = GameEngineContentMap.EngineConstants.handArtikul;
        }

        internal void UpdateSelectedSlot(int id)
        {
            selectedArticulId_ = id;
        }

        public bool CanBuild(out ushort voxelId)
        {
            if (!GameEngineContentMap.Artikuls.TryGetValue(selectedArticulId_, out var artikul))
            {
                voxelId = 0;
                return false;
            }

            // Type 3 never builds, even with a voxel id; any other artikul builds when its
            // voxel_id is nonzero.
            if (artikul.type_id != 3 && artikul.voxel_id != 0)
            {
                voxelId = (ushort) artikul.voxel_id;
                return true;
            }

            voxelId = 0;
            return false;
        }

        public void GetToolDamage(VoxelData voxelData, out int damage, out float delay, out bool projectile)
        {
            delay = hand_.cooldown;
            damage = hand_.block_damage_common;
            projectile = false;
            // Only types 3 and 4 replace the hand values; when the voxel's durability type matches
            // the artikul's, block_damage replaces block_damage_common.
            if (GameEngineContentMap.Artikuls.TryGetValue(selectedArticulId_, out var artikul) &&
                (artikul.type_id == 3 || artikul.type_id == 4))
            {
                damage = artikul.block_damage_common;
                if (voxelData.DurabilityTypeID == artikul.durability_type_id)
                {
                    damage = artikul.block_damage;
                }
                delay = artikul.cooldown;
                projectile = artikul.projectile != 0;
            }
        }
    }
}
