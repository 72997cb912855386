/*
 * Snapshots a game window's widget depths and its panel's local position, scale and alpha in
 * public fields.
 */
namespace EvriNex.Gui
{
	using UnityEngine;

	public class GameWindowMemento
	{
		public int[] initialDepths;
		public Vector3 position;
		public Vector3 scale;
		public float alpha;

		public void Read(GameWindow source)
		{
			// The array is reallocated only when the widget count changes, so repeated reads reuse
			// it.
			if (initialDepths == null || initialDepths.Length != source.Widgets.Length)
			{
				initialDepths = new int[source.Widgets.Length];
			}
			for (int i = 0; i < source.Widgets.Length; i++)
			{
				initialDepths[i] = source.Widgets[i].depth;
			}
			position = source.Hierarchy.panel.transform.localPosition;
			scale = source.Hierarchy.panel.transform.localScale;
			alpha = source.Hierarchy.panel.alpha;
		}
	}
}
