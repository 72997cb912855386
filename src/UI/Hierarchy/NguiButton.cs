/*
 * A serializable group of an NGUI button with its widget and label, so it can appear as one field
 * in the inspector.
 */
using UnityEngine;

namespace UI.Hierarchy {
	[System.Serializable]
	public class NguiButton {
		public UIButton button;
		public UIWidget widget;
		public UILabel label;
	}
}
