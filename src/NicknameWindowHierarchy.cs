/*
 * Exposes serialized references for the nickname window: title, name input, reroll button, and the
 * OK and choose-mine buttons with labels.
 */
using UnityEngine;

public class NicknameWindowHierarchy : MonoBehaviour
{
    public UILabel titleLabel;
    public UIInput input;
    public UILabel inputLabel;
    public UIButton rerollButton;
    public UIButton okButton;
    public UILabel okButtonLabel;
    public UIButton chooseMineButton;
    public UILabel chooseMineButtonLabel;
}
