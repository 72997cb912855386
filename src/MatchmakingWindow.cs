/*
 * Runs the animated map-search carousel. On show it instantiates the window, lays out at least
 * seven island items ItemWidth apart and starts MoveLoop. Each MoveLoop step tweens the container
 * one item to the left and then calls itself again, recycling items that fall past index -2 to the
 * right end. UserEnteredPvp copies the chosen island into an item a few slots ahead and marks it
 * selected. When that item reaches index 0, the loop stops and the mode descriptions are shown.
 * After FinalDelayTime, FinalAction runs and the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Content;
using SolleTo.Utils;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using EvriNex.Windows;
using CraftyNetworkEngine;
using DG.Tweening;
using Extensions;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Adds nothing to CatalogItem. It serves only as the loader's type parameter.
/// </summary>
public class MatchmakingItem : CatalogItem
{
}

public class MatchmakingWindow : GameWindow
{
    /// <summary>
    /// The spacing between items, and the distance the container scrolls in each step.
    /// </summary>
    private const float ItemWidth = 480f;

    private MatchmakingWindowHierarchy windowHierarchy_;

    private CatalogLoader<MatchmakingItem> _catalogLoader;

    private List<CommonIslandsEntries> _islands;
    private PrefabsManagerNGUI _prefabsManager;
    private List<MatchmakingItemHierarchy> _items;

    /// <summary>
    /// Keeps MoveLoop scheduling its next step. StopMoveLoop clears it.
    /// </summary>
    private Boolean Move;

    public Action FinalAction;

    /// <summary>
    /// The index given to recycled items. With seven islands, the items start at indices -2 to 4,
    /// so this value is 4.
    /// </summary>
    private int _maxIndex;

    public MatchmakingWindow() : base(false, false, false)
    {
        ViewChanged += OnViewChanged;
        _items = new List<MatchmakingItemHierarchy>();
    }

    

    private void OnViewChanged(object sender, SolleTo.Infrastructure.BoolEventArguments boolEventArguments)
    {
        Log.Info("[MatchmakingWindow::OnViewChanged] Visible:{0}", Visible);
        if (Visible)
        {
            SingletonManager.Get(out _prefabsManager);

            windowHierarchy_ = _prefabsManager.InstantiateNGUIIn<MatchmakingWindowHierarchy>("UIMatchmakingWindow",
                nguiManager.UiRoot.gameObject);
            windowHierarchy_.DescriptionMode.gameObject.SetActive(false);
            
            _catalogLoader = new CatalogLoader<MatchmakingItem>();
            Init();
            FillItems();

            MoveLoop();
            SetContent(windowHierarchy_.gameObject.transform, true, true, false, false, false);
        }
        else
        {
            Object.Destroy(windowHierarchy_.gameObject);
            windowHierarchy_ = null;
        }
    }

    private void Init()
    {
        windowHierarchy_.HeaderLabel.text = UtilsLocalization.Localize("window.matchmaker.map_search");
        windowHierarchy_.Description.text = UtilsLocalization.Localize("window.matchmaker.hint");
       
        Move = true;
    }

    public void UserEnteredPvp(Int32 mapId)
    {
        Log.Info("[MatchmakingWindow::UserEnteredPvp] mapId:{0}", mapId);
        // First throws if no item shows mapId, or if no item sits at index 3, 2 or -3 at the
        // moment of the call.
        MatchmakingItemHierarchy result = _items.First(item => item.IslandId == mapId);
        // By default the item three slots right of index 0 is overwritten. If the item at 2
        // already shows this island, the item at -3 is used instead; the next MoveLoop recycles it
        // to the right end. If the item at -3 shows it, the item at 2 is used.
        MatchmakingItemHierarchy selectedItem = _items.First(item => item.Index == 3);
        MatchmakingItemHierarchy tmp1 = _items.First(item => item.Index == 2);
        MatchmakingItemHierarchy tmp2 = _items.First(item => item.Index == -3);
        if (tmp1.IslandId == result.IslandId)
        {
            selectedItem = tmp2;
        }
        if (tmp2.IslandId == result.IslandId)
        {
            selectedItem = tmp1;
        }
        selectedItem.CloneFrom(result);
        // Selected makes MoveLoop stop once this item reaches index 0.
        selectedItem.Selected = true;
    }

    private void MoveLoop()
    {
        // Items that passed index -2 move to the right end before the selected item is checked.
        _items.ForEach(item =>
        {
            if (item.Index < -2)
            {
                RepositionItem(item);
            }
            if (item.Selected && item.Index == 0)
            {
                SetModeDescription();
                item.SwitchToSelected();
                Log.Info(">>> Match::MoveLoop > islandId: {0}", item.IslandId);
                StopMoveLoop();
            }
        });
        if (!Move)
        {
            return;
        }
        
        Single pos = windowHierarchy_.ItemsContainer.transform.localPosition.x;
        // The tween moves the container one ItemWidth left over MoveTime, then calls MoveLoop
        // again. The indices drop right away, so they already describe where each item will be
        // when the tween ends.
        DOTween.Sequence().Append(windowHierarchy_.ItemsContainer.transform.DOLocalMoveX(pos - ItemWidth, windowHierarchy_.MoveTime, false).SetEase(Ease.Linear)).AppendCallback(MoveLoop);
        _items.ForEach(item => item.Index--);
    }

    private void SetModeDescription()
    {
        String modeDesc = String.Empty;
        String mainDesc = String.Empty;
        Log.Info(">>> Match::SetModeDescription > islandId: {0}, modeId: {1}", MultiPlayerDataStorage.islandId, MultiPlayerDataStorage.modeId);
        // An empty mode text hides the mode panel. An empty main text leaves the hint set in Init.
        MultiPlayerDataStorage.GetModeIdLocalization(out modeDesc, out mainDesc);
        
        if (!String.IsNullOrEmpty(modeDesc))
        {
            windowHierarchy_.DescriptionMode.gameObject.SetActive(true);
            windowHierarchy_.DescriptionModeLabel.text = modeDesc;
        }
        else
        {
            windowHierarchy_.DescriptionMode.gameObject.SetActive(false);
        }
        
        if (!String.IsNullOrEmpty(mainDesc))
        {
            windowHierarchy_.Description.text = mainDesc;
        }
    }

    private void RepositionItem(MatchmakingItemHierarchy item)
    {
        item.Index = _maxIndex;
        Vector3 offset = new Vector3(windowHierarchy_.ItemsContainer.transform.localPosition.x, 0, 0);
        // Compensates for the container's own offset. For example, with the container at x =
        // -1440, index 4 gives a local x of 1920 + 1440 = 3360. That places the item at 1920 in
        // the parent's space, four slots right of that space's origin.
        item.gameObject.transform.localPosition = (Vector3.right * ItemWidth * item.Index) - offset;
    }

    private void StopMoveLoop()
    {
        Log.Info("[MatchmakingWindow::StopMoveLoop] FinalDelayTime:{0}", windowHierarchy_.FinalDelayTime);
        Move = false;
        windowHierarchy_.HeaderLabel.text = UtilsLocalization.Localize("window.matchmaker.map_found");
        windowHierarchy_.BottomLabel.SetActive(true);
        // When the timer completes, FinalAction runs first, and the window closes 0.1 seconds
        // later through a DOTween callback.
        var t = new UnityTimer(windowHierarchy_.FinalDelayTime);
        t.Completeted += () =>
        {
            FinalAction.SafeInvoke();
            Log.Info("[MatchmakingWindow::StopMoveLoop] FinalAction invoked:{0}", FinalAction);
            DOTween.Sequence().AppendInterval(0.1f).AppendCallback(ToggleWindow);
        };
    }

    private void FillItems()
    {
        _items.Clear();
        _islands = new List<CommonIslandsEntries>(ContentMap.CommonIslands.Values);
            
        // Pads the list to seven by repeating random islands. The upper bound stays at the
        // original count minus one, so with four islands each pick comes from indices 0 to 2.
        var totalCount = 7;
        if (_islands.Count < totalCount)
        {
            var i = totalCount - _islands.Count;
            for (var j = 0; j < i; j++)
            {
                _islands.Add(_islands[UnityEngine.Random.Range(0, _islands.Count - (j + 1))]);
            }
        }

        // Items are built from the last island down, with indices starting at -2. With seven
        // islands, islands[6] goes to -2 and islands[0] to 4, which equals _maxIndex.
        _maxIndex = _islands.Count - 3;
        var index = _islands.Count - 1;
        var count = -2;
        while (index >= 0)
        {
            MatchmakingItemHierarchy matchmakingItemHierarchy = _prefabsManager.InstantiateNGUIIn<MatchmakingItemHierarchy>("UIMatchmakingItem", windowHierarchy_.ItemsContainer);
            matchmakingItemHierarchy.Init(_islands[index], _catalogLoader);
            matchmakingItemHierarchy.Index = count;
            matchmakingItemHierarchy.gameObject.transform.localPosition = Vector3.right * ItemWidth * matchmakingItemHierarchy.Index;
            _items.Add(matchmakingItemHierarchy);
            index--;
            count++;
        }
        // A single Load covers the pictures that every item's Init queued.
        _catalogLoader.Load();
    }

    /// <summary>
    /// Only closes the window, and does nothing when it is already hidden.
    /// </summary>
    public void ToggleWindow()
    {
        Log.Info("[MatchmakingWindow::ToggleWindow] Visible:{0}", Visible);
        if (Visible)
        {
            windowsManager.ToggleWindow(this);
        }
    }
}
