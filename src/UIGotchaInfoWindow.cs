/*
 * Inspector references for the gotcha info window: a row template, a grid, a scroll view and a
 * close button, with each row holding a title and a probability label.
 */
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Player;
using EvriNex.Windows;
using UnityEngine;
using SolleTo.Utils;


public class UIGotchaInfoWindowHierarchy : MonoBehaviour
{
    public UIGotchaInfoItem template;
    public UIGrid grid;
    public UIScrollView scroll;
    public UIButton close;
}


public class UIGotchaInfoItem : MonoBehaviour
{
    public UILabel title;
    public UILabel prob;
}
