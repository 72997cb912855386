/*
 * Holds one projectile row: flight values (starting speed, gravity, lifetime), radius and damage
 * radius, voxel and player damage, range, a collider size on three axes, height and explosion
 * settings. Deserialize reads each field with TryGetFloat or TryGetInt to match its type, keys the
 * row by id and calls the base last.
 */
using SolleTo.Content;

namespace Content
{
    public class ProjectilesEntries : ContentItem
    {
        public int id;
        public string title;
        public float starting_speed;
        public float gravity;
        public float lifetime;
        public float radius;
        public float damage_radius;
        public int voxel_damage;
        public int player_damage;
        public float range_value;
        /// <summary>
        /// The collider size comes as three separate float keys rather than one string, unlike the
        /// placement strings in the island and location rows.
        /// </summary>
        public float collider_x;
        public float collider_y;
        public float collider_z;
        public float height;
        public int explosion_touch;
        public int explosion_fx_id;
        public int explosion_sound_group_id;

        public override void Deserialize()
        {
            id = TryGetInt(ContentKeys.id, 0);
            // intKey mirrors id, so a row whose id read falls back to 0 also gets an intKey of 0.
            intKey = id;
            title = TryGetString(ContentKeys.title, string.Empty);
            starting_speed = TryGetFloat(ContentKeys.starting_speed, 0f);
            gravity = TryGetFloat(ContentKeys.gravity, 0f);
            lifetime = TryGetFloat(ContentKeys.lifetime, 0f);
            radius = TryGetFloat(ContentKeys.radius, 0f);
            damage_radius = TryGetFloat(ContentKeys.damage_radius, 0f);
            voxel_damage = TryGetInt(ContentKeys.voxel_damage, 0);
            player_damage = TryGetInt(ContentKeys.player_damage, 0);
            range_value = TryGetFloat(ContentKeys.range_value, 0f);
            collider_x = TryGetFloat(ContentKeys.collider_x, 0f);
            collider_y = TryGetFloat(ContentKeys.collider_y, 0f);
            collider_z = TryGetFloat(ContentKeys.collider_z, 0f);
            height = TryGetFloat(ContentKeys.height, 0f);
            explosion_touch = TryGetInt(ContentKeys.explosion_touch, 0);
            explosion_fx_id = TryGetInt(ContentKeys.explosion_fx_id, 0);
            explosion_sound_group_id = TryGetInt(ContentKeys.explosion_sound_group_id, 0);
            base.Deserialize();
        }
    }
}
