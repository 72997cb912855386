using CraftyEngine.AudioEngine.Playback;
using SolleTo.Infrastructure;
using CraftyEngine.NGUIEngine;
using EvriNex.Content;
using EvriNex.Items;
using EvriNex.Loading;
using EvriNex.Name;
using EvriNex.Player;
using EvriNex.Sound;
using EvriNex.Windows;
using TextId = StringTableManager.TextId;
using UnityEngine;
using SolleTo.Utils;


/// <summary>
/// Inspector references for the drop chance table; each row is cloned from the template into the
/// grid.
/// </summary>
public class UIGotchaInfoWindowHierarchy : MonoBehaviour
{
    public UIGotchaInfoItem template;
    public UIGrid grid;
    public UIScrollView scroll;
    public UIButton close;
}


/// <summary>
/// One row of the chance table: the reward name and its probability text.
/// </summary>
public class UIGotchaInfoItem : MonoBehaviour
{
    public UILabel title;
    public UILabel prob;
}
