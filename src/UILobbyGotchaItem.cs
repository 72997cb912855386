/*
 * List row for one gotcha reward; clicking it opens the reward in the bonus item viewer unless
 * isLockGotchaOpen returns true.
 */
using SolleTo.Infrastructure;
using EvriNex.Content;
using EvriNex.Windows;
using System;
using UnityEngine;
using Game.Gui;

public class UILobbyGotchaItem : LoopScrollItem
{
    public UILabel title;
    public UITexture icon;
    public BonusItem bonusItem;
    public UILobbyGotchaBonusItem bonusItemViewer;

    /// <summary>
    /// Only the width changes: 180 for skins, 220 otherwise.
    /// </summary>
    public void ResizeIcon(bool isSkin)
    {
        icon.width = isSkin ? 180 : 220;
    }

    /// <summary>
    /// The default returns true, so clicks do nothing until another delegate is assigned.
    /// </summary>
    public Func<bool> isLockGotchaOpen = () => { return true; };

    public void OnItemClick()
    {
        if (isLockGotchaOpen())
            return;

        bonusItemViewer.SetViewData(bonusItem);
    }
}
