/*
 * Base class for windows whose content is split into tab subwindows. Derived classes register each
 * subwindow under an integer id, and that id also indexes the hierarchy's tabButtons, toggles,
 * tween arrays and itemIcons. A SubwindowManager tracks the current subwindow: showing the window
 * shows that subwindow and highlights its toggle, and hiding the window hides every subwindow.
 * BlinkTab draws attention to a tab that is not current by replaying that tab's tweens and
 * bouncing an item icon through one shared DOTween sequence.
 */
using SolleTo.Infrastructure;
using EvriNex;
using EvriNex.Gui;
using EvriNex.Infrastructure;
using DG.Tweening;
using UnityEngine;

public abstract class TabsWindow : GameWindow
{
    protected PrefabsManagerNGUI prefabsManager_;
    protected TabsWindowHierarchy windowHierarchy_;
    protected SubwindowManager subwindowManager_;
    private Sequence bounceSequence_;

    /// <summary>
    /// The icon bounces between these two local positions, which are 30 units apart on y, and it
    /// starts at the top one.
    /// </summary>
    private Vector3 bottomItemPosition_ = new Vector3(190f, -10, 0f);
    private Vector3 topItemPosition_ = new Vector3(190f, 20f, 0f);

    public TabsWindow(string prefabName, bool useBackground = true, bool useCloseButton = true) : base(useBackground, useCloseButton, false)
    {
        SingletonManager.Get(out prefabsManager_);

        subwindowManager_ = new SubwindowManager();
        windowHierarchy_ = prefabsManager_.InstantiateNGUIIn<TabsWindowHierarchy>(prefabName, nguiManager.UiRoot.gameObject);

        // Tab tweens start disabled so that no tab animates until BlinkTab enables and restarts
        // it.
        foreach (TweenColor tweenColor in windowHierarchy_.tweenColorsBack)
        {
            tweenColor.enabled = false;
        }

        foreach (TweenColor tweenColor in windowHierarchy_.tweenColorsLabel)
        {
            tweenColor.enabled = false;
        }

        foreach (TweenScale tweenScale in windowHierarchy_.tweenScales)
        {
            tweenScale.enabled = false;
        }

        ViewChanged += HandleViewChanged;
    }

    protected void SetupTabButton(GameSubwindow subwindow, int subwindowId)
    {
        SetSubwindow(subwindow, subwindowId);
        ButtonSet.Up(windowHierarchy_.tabButtons[subwindowId], () =>
        {
            ShowSubwindow(subwindowId);
        }, ButtonSetGroup.InWindow, true, false);
    }

    protected void SetSubwindow(GameSubwindow subwindow, int subwindowId)
    {
        subwindowManager_.Add(subwindowId, subwindow);
    }

    protected virtual void HandleViewChanged(object sender, BoolEventArguments e)
    {
        if (Visible)
        {
            subwindowManager_.ShowCurrentSubwindow();
            SetToggle(subwindowManager_.CurrentSubwindowId);
        }
        else
        {
            subwindowManager_.HideAllSubwindows();
        }
    }

    protected void SetToggle(int id)
    {
        // Only the toggle at index id is shown. An id outside the array leaves every toggle
        // hidden.
        for (int i = 0; i < windowHierarchy_.toggles.Length; i++)
        {
            windowHierarchy_.toggles[i].gameObject.SetActive(i == id);
        }
    }

    protected virtual void ShowSubwindow(int id)
    {
        subwindowManager_.ShowSubwindow(id);
        SetToggle(id);
    }

    protected void BlinkTab(int windowId, int artikulId)
    {
        // A tab that is already showing is not blinked.
        if (windowId == subwindowManager_.CurrentSubwindowId)
        {
            return;
        }

        windowHierarchy_.tweenColorsBack[windowId].enabled = true;
        windowHierarchy_.tweenColorsBack[windowId].ResetToBeginning();
        windowHierarchy_.tweenColorsBack[windowId].PlayForward();
        windowHierarchy_.tweenColorsLabel[windowId].enabled = true;
        windowHierarchy_.tweenColorsLabel[windowId].ResetToBeginning();
        windowHierarchy_.tweenColorsLabel[windowId].PlayForward();
        windowHierarchy_.tweenScales[windowId].enabled = true;
        windowHierarchy_.tweenScales[windowId].ResetToBeginning();
        windowHierarchy_.tweenScales[windowId].PlayForward();

        BounceArtikul(artikulId, windowHierarchy_.itemIcons[windowId]);
    }

    private void BounceArtikul(int artikulId, UISprite sprite)
    {
        if (artikulId == 0)
        {
            return;
        }

        nguiManager.SetIconSprite(sprite, artikulId.ToString());

        // Only one bounce runs at a time. A new call kills the previous sequence, even one on
        // another tab's icon, and that icon is left in whatever state the kill caught it.
        if (bounceSequence_ != null)
        {
            bounceSequence_.Kill();
            bounceSequence_ = null;
        }
        sprite.transform.localPosition = topItemPosition_;
        sprite.alpha = 1f;
        sprite.gameObject.SetActive(true);

        bounceSequence_ = DOTween.Sequence();
        // With auto-kill off, the stored reference stays usable after the sequence completes, so
        // the next call can still Kill it.
        bounceSequence_.SetAutoKill(false);

        // Ten 0.3 s yoyo loops move the icon down and back up five times, 3 s in total, and it
        // ends at the top position.
        bounceSequence_.Insert(0f,
                DOTween.To(() => sprite.transform.localPosition, s => sprite.transform.localPosition = s, bottomItemPosition_,
                    0.3f).SetLoops(10, LoopType.Yoyo).SetEase(Ease.InQuart));


        // The fade starts at 2.5 s and lasts 0.5 s, so alpha reaches 0 at 3 s, when the callback
        // below deactivates the icon.
        bounceSequence_.Insert(2.5f,
                DOTween.To(() => sprite.alpha, (float s) => sprite.alpha = s, 0f,
                    0.5f).SetEase(Ease.InOutQuad));
        bounceSequence_.InsertCallback(3f, () =>
        {
            sprite.gameObject.SetActive(false);
        });

        bounceSequence_.Goto(0f);
        bounceSequence_.Play();
    }
}
