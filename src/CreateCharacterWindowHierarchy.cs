/*
 * Exposes serialized references for the character creation window: panel, scroll view and grid of
 * skins, message and help labels, name input, submit button and a skin cell template.
 */
using UnityEngine;

public class CreateCharacterWindowHierarchy : MonoBehaviour
{
    public UIPanel panel;
    public UIScrollView scrollView;
    public UIGrid grid;
    public UILabel message;
    public UILabel help;
    public UIInput input;
	public UILabel inputLabel;
    public UIButton submit;
    public UILabel submitText;

    public UIWidget scroll;
    public CreateCharacterButtonHierarchy skinCell;
}
