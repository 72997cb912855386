/*
 * Holds one artikul row read from content: numbers for damage, reload, spread, melee, aid kit,
 * animation and chest fields, plus icon names. Deserialize fills every field it reads with 0, 0f
 * or an empty string when absent, and copies id into intKey. It does not touch isHand, ranged,
 * isAutofireAvailable, shopItem or skills, which keep their defaults until other code sets them.
 * WeaponTitle and WeaponLevel walk the linked shop item's upgrade chain. With no shop item linked,
 * they fall back to the artikul's own title and level 1.
 */
using System.Collections.Generic;
using SolleTo.Content;
using Content;

namespace EvriNex.Content
{
    public class ArtikulsEntries : ContentItem
    {
        public int id;
        public string title;
        public int type_id;
        /// <summary>
        /// voxel_id and model_id are raw ids; nothing here checks that they exist in their tables.
        /// </summary>
        public int voxel_id;
        public int model_id;
        public int rarity_id;
        public int stack_size;
        public int durability;
        public int durability_type_id;
        public int artikul_slot_type;
        public int min_level;
        public int upgrade_id;
        public int rating;
        public string icon;
        public string large_icon;
        /// <summary>
        /// damage, block_damage and block_damage_common are separate ints, each 0 when absent.
        /// </summary>
        public int damage;
        public int block_damage;
        public int block_damage_common;
        /// <summary>
        /// Times, ranges and ratios are floats; all fall back to 0f, so an absent value reads as
        /// zero.
        /// </summary>
        public float cooldown;
        public float weapon_range;
        public float weapon_fov;
        /// <summary>
        /// Stored as an int, like reload_all_shots and projectile, and 0 when absent.
        /// </summary>
        public int is_weapon_aiming;
        public int reload_all_shots;
        public int reload_shots;
        public float reload_time;
        public float spread_aim_coeff;
        public float spread_aim_coeff_max;
        public float spread_angle;
        public int projectile;
        public int projectile_id;
        public int shot_fx_id;
        public float weapon_damage_radius;
        public float melee_radius;
        public float melee_cooldown;
        public float slowdown_factor;
        public float headshot_modifier;
        public float reduction_aim_time;
        public float reduction_aim_cooldown;
        public float reduction_aim_cooldown_back;
        public int amount_for_life;
        public int aid_kit_hp;
        public float aid_kit_cooldown;
        public int crosshair_zoom;
        public int animation_first_person;
        public int animation_third_person;
        public int animation_item;
        public int chest_open_time;
        public int chest_boost_price;
        public int chest_bonus_id;
        public int upgrade_wear_exp;

        /// <summary>
        /// Set after loading: the hand, whether the artikul shoots, its shop item and its skills by skill id.
        /// </summary>
        public bool isHand;
        public bool ranged;
        public bool isAutofireAvailable;
        public ShopItemsEntries shopItem;
        /// <summary>
        /// Starts empty rather than null, so lookups work even for an artikul with no skills
        /// linked.
        /// </summary>
        public Dictionary<int, ArtikulSkillsEntries> skills = new Dictionary<int, ArtikulSkillsEntries>();

        /// <summary>
        /// The weapon's name: the title of the first item of its upgrade chain.
        /// </summary>
        public string WeaponTitle
        {
            // Walks the shop item's whole chain. For a chain A to B to C with this artikul on B,
            // GetFullUpgradeList gives [A, B, C], and the title of A's artikul is returned.
            get { return shopItem != null ? shopItem.GetFullUpgradeList()[0].artikul.title : title; }
        }

        /// <summary>
        /// 1 for the first item of its upgrade chain, 2 for its first upgrade, and so on.
        /// </summary>
        public int WeaponLevel
        {
            // Counts this item and every item below it, hidden ones included. On C of the chain A,
            // B, C the list is [C, B, A], so the level is 3.
            get { return shopItem != null ? shopItem.GetUpgradeList(true, false).Count : 1; }
        }

        public string GetFullIconPath()
        {
            // The icon name is appended to a fixed prefix, so an empty icon yields the prefix
            // alone; GetFullLargeIconPath does the same with large_icon.
            return GameEngineContentKeys.GetFullIconPath7 + icon;
        }

        public string GetFullLargeIconPath()
        {
            return GameEngineContentKeys.GetFullLargeIconPath8 + large_icon;
        }

        public override void Deserialize()
        {
            id = TryGetInt(GameEngineContentKeys.id, 0);
            // intKey mirrors id, so rows without an id all get key 0.
            intKey = id;
            title = TryGetString(GameEngineContentKeys.title, string.Empty);
            type_id = TryGetInt(GameEngineContentKeys.type_id, 0);
            voxel_id = TryGetInt(GameEngineContentKeys.voxel_id, 0);
            model_id = TryGetInt(GameEngineContentKeys.model_id, 0);
            rarity_id = TryGetInt(GameEngineContentKeys.rarity_id, 0);
            stack_size = TryGetInt(GameEngineContentKeys.stack_size, 0);
            durability = TryGetInt(GameEngineContentKeys.durability, 0);
            durability_type_id = TryGetInt(GameEngineContentKeys.durability_type_id, 0);
            artikul_slot_type = TryGetInt(GameEngineContentKeys.artikul_slot_type, 0);
            min_level = TryGetInt(GameEngineContentKeys.min_level, 0);
            upgrade_id = TryGetInt(GameEngineContentKeys.upgrade_id, 0);
            rating = TryGetInt(GameEngineContentKeys.rating, 0);
            // This is read out of declaration order, but each read stands alone, so the order here
            // has no effect.
            upgrade_wear_exp = TryGetInt(GameEngineContentKeys.upgrade_wear_exp, 0);
            icon = TryGetString(GameEngineContentKeys.icon, string.Empty);
            large_icon = TryGetString(GameEngineContentKeys.large_icon, string.Empty);
            damage = TryGetInt(GameEngineContentKeys.damage, 0);
            block_damage = TryGetInt(GameEngineContentKeys.block_damage, 0);
            block_damage_common = TryGetInt(GameEngineContentKeys.block_damage_common, 0);
            cooldown = TryGetFloat(GameEngineContentKeys.cooldown, 0f);
            weapon_range = TryGetFloat(GameEngineContentKeys.weapon_range, 0f);
            weapon_fov = TryGetFloat(GameEngineContentKeys.weapon_fov, 0f);
            is_weapon_aiming = TryGetInt(GameEngineContentKeys.is_weapon_aiming, 0);
            reload_all_shots = TryGetInt(GameEngineContentKeys.reload_all_shots, 0);
            reload_shots = TryGetInt(GameEngineContentKeys.reload_shots, 0);
            reload_time = TryGetFloat(GameEngineContentKeys.reload_time, 0f);
            spread_aim_coeff = TryGetFloat(GameEngineContentKeys.spread_aim_coeff, 0f);
            spread_aim_coeff_max = TryGetFloat(GameEngineContentKeys.spread_aim_coeff_max, 0f);
            spread_angle = TryGetFloat(GameEngineContentKeys.spread_angle, 0f);
            projectile = TryGetInt(GameEngineContentKeys.projectile, 0);
            projectile_id = TryGetInt(GameEngineContentKeys.projectile_id, 0);
            shot_fx_id = TryGetInt(GameEngineContentKeys.shot_fx_id, 0);
            weapon_damage_radius = TryGetFloat(GameEngineContentKeys.weapon_damage_radius, 0f);
            melee_radius = TryGetFloat(GameEngineContentKeys.melee_radius, 0f);
            melee_cooldown = TryGetFloat(GameEngineContentKeys.melee_cooldown, 0f);
            slowdown_factor = TryGetFloat(GameEngineContentKeys.slowdown_factor, 0f);
            headshot_modifier = TryGetFloat(GameEngineContentKeys.headshot_modifier, 0f);
            reduction_aim_time = TryGetFloat(GameEngineContentKeys.reduction_aim_time, 0f);
            reduction_aim_cooldown = TryGetFloat(GameEngineContentKeys.reduction_aim_cooldown, 0f);
            reduction_aim_cooldown_back = TryGetFloat(GameEngineContentKeys.reduction_aim_cooldown_back, 0f);
            amount_for_life = TryGetInt(GameEngineContentKeys.amount_for_life, 0);
            aid_kit_hp = TryGetInt(GameEngineContentKeys.aid_kit_hp, 0);
            aid_kit_cooldown = TryGetFloat(GameEngineContentKeys.aid_kit_cooldown, 0f);
            crosshair_zoom = TryGetInt(GameEngineContentKeys.crosshair_zoom, 0);
            animation_first_person = TryGetInt(GameEngineContentKeys.animation_first_person, 0);
            animation_third_person = TryGetInt(GameEngineContentKeys.animation_third_person, 0);
            animation_item = TryGetInt(GameEngineContentKeys.animation_item, 0);
            chest_open_time = TryGetInt(GameEngineContentKeys.chest_open_time, 0);
            chest_boost_price = TryGetInt(GameEngineContentKeys.chest_boost_price, 0);
            chest_bonus_id = TryGetInt(GameEngineContentKeys.chest_bonus_id, 0);
            // This runs after every field read; the derived fields above are not set by this
            // method.
            base.Deserialize();
        }
    }
}
