/*
 * Shows the bank window as one horizontally scrolling list of purchase items grouped into
 * sections, with tabs that both follow and drive the scroll position. UpdateProducts takes the
 * product list. InitContent groups and sorts it and records where each section starts, and
 * InflateContent clones the item template once per product. While the window is open, OnUpdate
 * maps the scroll position back to a section to highlight its tab, and OnSelectTab springs the
 * scroll to a section's start. Item clicks raise purchase events, guarded by a short click lock
 * that the ads button shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolleTo;
using SolleTo.Infrastructure;
using SolleTo.Sounds;
using SolleTo.Utils;
using SolleTo.Utils.Unity;
using EvriNex.Gui;
using EvriNex.Windows;
using Game.Stocks;
using UnityEngine;

namespace EvriNex.Banking
{
  public partial class BankWindowProject : GameWindow
  {
    public event Action ConnectClicked;

    public event Action<string> PurchaseClicked;

    public event Action<int> PurchaseSoftClicked;

    public event Action AdsButtonClicked;

    /// <summary>
    /// Collects item icons in InitItem and loads them in one batch from InflateContent; OnClose
    /// empties its item list.
    /// </summary>
    private CatalogLoader<BankWindowCatalogItem> _catalogLoader;
    private BankWindowHierarchyProject _hierarchy;
    private BankInappType _currentType;
    private bool _lockBtnClick;
    private List<StoreInAppProject> _storeInApps;
    private List<StoreInAppProject> _listContent;
    /// <summary>
    /// Start offset of each section within the scroll content, in multiples of the grid cellWidth;
    /// tab selection and scroll tracking both read it.
    /// </summary>
    private Dictionary<BankInappType, int> _contentPositions;
    private SaleController _saleController;
    private global::Content.SalesEntries _sale;
    public bool ReadyToShow { get; set; }
    /// <summary>
    /// Section to scroll to once content is built; NONE, set by the constructor, has no entry in
    /// _contentPositions, so then no scroll happens.
    /// </summary>
    public static BankInappType NeedBankType { get; set; }

    public BankWindowProject() : base(false, false, false)
    {
      this._storeInApps = new List<StoreInAppProject>();
      this._listContent = new List<StoreInAppProject>();
      this._contentPositions = new Dictionary<BankInappType, int>();
      BankWindowProject.NeedBankType = BankInappType.NONE;
      this.ViewChanged += this.OnViewChanged;
    }

    public override void Resubscribe()
    {
      // Removing before adding keeps repeated calls from attaching the handler twice.
      GameEngineDataBroadcaster engineDataBroadcaster = SingletonManager.Get<GameEngineDataBroadcaster>();
      engineDataBroadcaster.BankWindowRequired -= this.HandleBankWindowRequired;
      engineDataBroadcaster.BankWindowRequired += this.HandleBankWindowRequired;
    }

    public void Init()
    {
      this._catalogLoader = new CatalogLoader<BankWindowCatalogItem>(0);
      this._hierarchy.title.text = UtilsLocalization.Localize("UI_Buy_Crystals");
      this._hierarchy.offlineLabel.text = UtilsLocalization.Localize("UI_Reconnect_Please");
      this._hierarchy.retryButtonLabel.text = UtilsLocalization.Localize("UI_Retry");
      this._hierarchy.adsButtonLabel.text = UtilsLocalization.Localize("ui.bank.ads.free");
      this._hierarchy.template.gameObject.SetActive(false);
      this.ReadyToShow = false;
      // Every tab reports its type back to OnSelectTab.
      foreach (BankWindowTab tab in this._hierarchy.tabs)
        tab.onClick = this.OnSelectTab;
    }

    public override void Clear()
    {
    }

    public void SwitchConnected(bool connected)
    {
      // Connection changes that arrive while the window is hidden are not applied.
      if (!this.Visible)
        return;
      GameObjectUtils.SwitchActive(this._hierarchy.online, connected);
      GameObjectUtils.SwitchActive(this._hierarchy.offline, !connected);
    }

    public void UpdateProducts(List<StoreInAppProject> storeInApps)
    {
      // Products that arrive before ReadyToShow is set are dropped without being stored.
      if (!this.ReadyToShow)
        return;
      Log.Info("BankWindowProject::UpdateProducts");
      // Scroll tracking in OnUpdate starts here and is removed again in OnClose.
      SingletonManager.Get<SolleTo.Infrastructure.UnityEvent>().Subscribe(UnityEventType.Update, this.OnUpdate);
      this._storeInApps = storeInApps;
      this._lockBtnClick = false;
      this.InitContent();
    }

    private void InitContent()
    {
      this._listContent.Clear();
      this._contentPositions.Clear();
      int sectionOffset = 0;
      // This fixed order sets both the order of items along the scroll and the section offsets.
      foreach (BankInappType type in new List<BankInappType>()
      {
        BankInappType.BULLETBUCKS,
        BankInappType.GOLD,
        BankInappType.CASE
      })
      {
        List<StoreInAppProject> list = this._storeInApps.Where<StoreInAppProject>(data => data.type == type).ToList<StoreInAppProject>();
        // Within a section, items are ordered by ascending sort_val.
        list.Sort((a, b) => a.data.sort_val.CompareTo(b.data.sort_val));
        this._listContent.AddRange(list);
        this._contentPositions.Add(type, sectionOffset);
        // Example: with cellWidth 200 and three BULLETBUCKS items, GOLD starts at 600; an empty
        // section gets the same offset as the section after it.
        sectionOffset += (int) this._hierarchy.grid.cellWidth * list.Count;
      }
      this.InflateContent();
    }

    private void InflateContent()
    {
      // Unity's Destroy takes effect at the end of the frame, so old children can still sit under
      // the grid during this frame.
      this.ClearContent();
      foreach (StoreInAppProject inappData in this._listContent)
      {
        GameObject gameObject = NGUITools.AddChild(this._hierarchy.grid.gameObject, this._hierarchy.template.gameObject);
        BankWindowItem component = gameObject.GetComponent<BankWindowItem>();
        this.InitItem(component, inappData);
        gameObject.SetActive(true);
      }
      // Starts loading every icon that InitItem registered above.
      this._catalogLoader.Load();
      // Enabling the grid and the initial scroll wait one update, until after the new children
      // have been added.
      SolleTo.Infrastructure.UnityEvent.OnNextUpdate(() =>
      {
        this._hierarchy.grid.enabled = true;
        this.OnSelectTab(BankWindowProject.NeedBankType);
      });
    }

    private void InitItem(BankWindowItem item, StoreInAppProject inappData)
    {
      item.title.text = UtilsLocalization.Localize(inappData.data.title);
      // An is_sale value of 1 shows the sale block instead of the plain money block.
      bool isSale = inappData.data.is_sale == 1;
      item.saleContainer.gameObject.SetActive(isSale);
      item.moneyContainer.gameObject.SetActive(!isSale);
      switch (inappData.type)
      {
        case BankInappType.BULLETBUCKS:
          item.moneyIcon.spriteName = "icon_money_1";
          item.moneyValue.text = inappData.data.money.ToString();
          item.buyGameMoneyIcon.spriteName = "icon_money_2";
          item.buyGameMoneyValue.text = inappData.data.game_money.ToString();
          // Soft-currency items are bought through the game-money button, while GOLD and CASE
          // items use the in-app button labelled with the store price string.
          item.buyInappBtn.gameObject.SetActive(false);
          item.buyGameMoneyBtn.gameObject.SetActive(true);
          item.newPriceSprite.spriteName = "icon_money_1";
          item.newPrice.text = inappData.data.money.ToString();
          item.oldPrice.text = inappData.data.old_price.ToString();
          break;
        case BankInappType.GOLD:
          item.moneyIcon.spriteName = "icon_money_2";
          item.moneyValue.text = inappData.data.money.ToString();
          item.buyInappValue.text = inappData.price;
          item.buyInappBtn.gameObject.SetActive(true);
          item.buyGameMoneyBtn.gameObject.SetActive(false);
          item.newPriceSprite.spriteName = "icon_money_2";
          item.newPrice.text = inappData.data.money.ToString();
          item.oldPrice.text = inappData.data.old_price.ToString();
          break;
        case BankInappType.CASE:
          item.buyInappValue.text = inappData.price;
          // Each item is a fresh clone of the template, so hiding these parts affects only this
          // item.
          item.moneyIcon.gameObject.SetActive(false);
          item.moneyValue.gameObject.SetActive(false);
          item.buyInappBtn.gameObject.SetActive(true);
          item.buyGameMoneyBtn.gameObject.SetActive(false);
          break;
      }
      // Both buttons and the whole-item trigger lead to the same click handler, and the click lock
      // there stops repeated purchases.
      ButtonSet.Up(item.buyInappBtn, () => this.OnBankItemClick(inappData), ButtonSetGroup.InWindow, true, false);
      ButtonSet.Up(item.buyGameMoneyBtn, () => this.OnBankItemClick(inappData), ButtonSetGroup.InWindow, true, false);
      EventDelegate.Add(item.trigger.onClick, () => this.OnBankItemClick(inappData));
      this._catalogLoader.Add(item.widget, item.icon, this._catalogLoader.Check(inappData.data.icon, () => inappData.data.GetFullIconPath()), (Action<CommonAssetLoader>) null, (Action<GameObject>) null, true);
    }

    private void ClearContent()
    {
      foreach (Transform transform in this._hierarchy.grid.transform)
        UnityEngine.Object.Destroy((UnityEngine.Object) transform.gameObject);
    }

    private void LockButtons()
    {
      this._lockBtnClick = true;
      // Blocks item and ads clicks until this one-second timer completes.
      UnityTimer unityTimer = new UnityTimer(1f, true);
      unityTimer.Completeted += () => this._lockBtnClick = false;
    }

    private void OnUpdate()
    {
      Vector3 localPosition = this._hierarchy.scroll.transform.localPosition;
      // The content scrolls left, so the scrolled distance is the absolute x of the scroll
      // transform.
      int scrolled = (int) Mathf.Abs(localPosition.x);
      BankInappType bankInappType = BankInappType.NONE;
      // Each section whose start is at or before the distance overwrites the pick, so the last
      // matching entry enumerated wins. Example: with offsets 0, 600 and 1200 and a distance of
      // 700, GOLD is chosen.
      foreach (KeyValuePair<BankInappType, int> contentPosition in this._contentPositions)
      {
        if (scrolled >= contentPosition.Value)
          bankInappType = contentPosition.Key;
      }
      if (bankInappType == BankInappType.NONE)
        return;
      SolleTo.Infrastructure.UnityEvent.OnNextUpdate(() =>
      {
        if (this._hierarchy != null)
          this._hierarchy.scroll.UpdateScrollbars();
      });
      // The tab index is the enum value minus one, so a type whose value is 1 uses tabs[0].
      BankWindowTab tab = this._hierarchy.tabs[(int) bankInappType - 1];
      // When that tab is already active, nothing is restyled and the title is not rewritten.
      if (tab.IsActive)
        return;
      foreach (BankWindowTab tab1 in this._hierarchy.tabs)
        tab1.Inactive();
      tab.Active();
      // The title key is built from the section's numeric enum value.
      this._hierarchy.title.text = UtilsLocalization.Localize(string.Format("ui.bank.title.{0}", (object) (int) bankInappType));
    }

    private void OnSelectTab(BankInappType type)
    {
      if (!this._contentPositions.ContainsKey(type))
        return;
      // Negated because showing a section means moving the content left by that section's offset.
      this._hierarchy.spring.SpringTo((float) -this._contentPositions[type], 40f);
    }

    private void OnBankItemClick(StoreInAppProject inappData)
    {
      // Clicks that arrive during the lock window are ignored.
      if (this._lockBtnClick)
        return;
      switch (inappData.type)
      {
        case BankInappType.BULLETBUCKS:
          // Soft purchases are identified by the item id, store purchases by the inapp identifier.
          this.PurchaseSoftClicked(inappData.data.id);
          break;
        case BankInappType.GOLD:
        case BankInappType.CASE:
          this.PurchaseClicked(inappData.data.inapp);
          break;
      }
      // Locking happens after the purchase event has been raised.
      this.LockButtons();
    }

    private void OnAdsButtonClick()
    {
      if (this._lockBtnClick)
        return;
      Extensions.Extensions.SafeInvoke(this.AdsButtonClicked);
      this.LockButtons();
      // The ads button stays unclickable, with its animation stopped, for five seconds, which is
      // longer than the one-second click lock.
      this.SetShownAnimation(false);
      UnityTimer unityTimer = new UnityTimer(5f, false);
      unityTimer.Completeted += () => this.SetShownAnimation(true);
      unityTimer.Start();
    }

    private void SetShownAnimation(bool isEnable)
    {
      BoxCollider collider = this._hierarchy.adsButton.GetComponent<BoxCollider>();
      UIPlayAnimation playAnimation = this._hierarchy.adsButton.GetComponent<UIPlayAnimation>();
      // If either component is missing, the button is left unchanged.
      if (collider == null || playAnimation == null)
        return;
      collider.enabled = isEnable;
      playAnimation.enabled = isEnable;
    }

    private void OnClose()
    {
      Log.Info("BankWindowProject::OnClose");
      this.LockButtons();
      // Clears the icon list so the next InflateContent starts with an empty batch.
      this._catalogLoader.Items.Clear();
      SoundProvider.PlayGroupSound2D(1);
      SingletonManager.Get<SolleTo.Infrastructure.UnityEvent>().Unsubscribe(UnityEventType.Update, this.OnUpdate);
      // The clean-up above runs even when the window is already hidden; only a visible window is
      // toggled off.
      if (!this.Visible)
        return;
      WindowsManagerShortcut.ToggleWindow((GameWindow) this);
    }

    private void HandleBankWindowRequired()
    {
      Log.Info(string.Format("BankWindowProject::HandleBankWindowRequired with visibility: {0}", (object) this.Visible));
      // Toggles only when hidden, so a repeated request does not close a window that is already
      // open.
      if (this.Visible)
        return;
      WindowsManagerShortcut.ToggleWindow((GameWindow) this);
    }

    public void OnShowWaitScreen(bool show)
    {
      // Transformation is switched off only for the length of this call and switched back on after
      // it.
      this.windowsManager.allowTransformation = false;
      this.windowsManager.ShowWaitScreenWindow(show);
      this.windowsManager.allowTransformation = true;
    }

    public void OnNotEnoughGold()
    {
      // Has no effect until InitContent has recorded section offsets.
      this.OnSelectTab(BankInappType.GOLD);
    }
  }
}
