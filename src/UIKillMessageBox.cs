/*
 * Holds inspector-assigned references to the widgets, labels, and the alpha and scale tweens of a
 * kill message box; it defines no behaviour.
 */
using UnityEngine;

public class UIKillMessageBox : MonoBehaviour
{

    #region Fields

    public UIWidget widget;

    public UIWidget killWidget;

    public UILabel killLabel;

    public UIWidget killStreakWidget;
    public UILabel killStreakLabel;

    public UIWidget killAssistWidget;
    public UILabel killAssistLabel;

    public TweenAlpha tweenAlpha;

    public TweenScale tweenScale;

    #endregion Fields
}
