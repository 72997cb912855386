/*
 * Holds inspector references to a privacy window's root object, header, link label and button, and
 * OK button.
 */
using UnityEngine;

namespace Game.Gui{
	public class PrivacyWindowHierarchy : MonoBehaviour {
		public GameObject rootGameObject;
		public UILabel headerLabel;
		public UILabel linkLabel;
		public UIButton linkButton;

		public UIButton okButton;
	}
}
