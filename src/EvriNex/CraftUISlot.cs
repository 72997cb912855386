/*
 * A backpack slot variant that only adds a ghost icon sprite.
 */
using UnityEngine;

namespace EvriNex {
	public class CraftUISlot : BackpackUISlot {
		public UISprite ghostIcon;
	}
}
