/*
 * Declares an empty class with no members.
 */
using UnityEngine;
using CraftyBundles;
using SolleTo.Animations;

namespace EvriNex.Animations
{
	public class ToolAsc
	{
	}
}
