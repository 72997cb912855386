/*
 * Holds inspector references to a daily chest widget's timer label and its gift, take and timer
 * buttons.
 */
using UnityEngine;

namespace Game.Gui{
	public class UIDailyChestWidgetHierarchyProject : MonoBehaviour
	{
		public UILabel labelTimer;
		public UIButton buttonGift;
		public UIButton buttonTake;

		public UIButton buttonTimer;
	}

}
