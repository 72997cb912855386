/*
 * Holds a dialog's message, OK and cancel buttons, panel, and its envelope and layout helpers.
 */
using UnityEngine;

public class UIDialogWindowHierarchy : MonoBehaviour {
	public UILabel message;
	public UILabel okButtonMessage;
	public UIButton okButton;
	public UILabel cancelButtonMessage;
	public UIButton cancelButton;
	public UIPanel panel;

	public EnvelopContent envelopContent;
	public UILinearLayout linearLayout;
}
