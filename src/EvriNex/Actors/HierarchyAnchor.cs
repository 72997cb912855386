/*
 * Holds string constants naming anchor objects for the left and right weapons, projectile and
 * projectile flash.
 */
using UnityEngine;

namespace EvriNex.Actors
{
	public class HierarchyAnchor
	{
		public const string LEFT_WEAPON = "leftWeaponAnchor";
		public const string PROJECTILE = "projectileAnchor";
		public const string PROJECTILE_FLASH = "projectileFlash";
		public const string RIGHT_WEAPON = "rightWeaponAnchor";
	}
}
