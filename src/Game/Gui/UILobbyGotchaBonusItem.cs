/*
 * Shows a popup card for one gotcha bonus reward and picks its layout from the kind of reward.
 * UpdateData dispatches on the inherited type to an artikul, money or skin path. Each path looks
 * up content data, sizes the icon and calls one of the public Init overloads. Those overloads turn
 * the data into a GotchaBonusItemType, an icon source, a title, a number and an extra text, and
 * pass them to the private Init. That method starts the icon load, sets the title, hides all six
 * description containers and fills the relevant ones on the next update. The _isView flag, set by
 * SetViewData or IsView, switches between view wording and reward wording and decides whether
 * OnClose hides or destroys the card.
 */
using UnityEngine;

using SolleTo.Infrastructure;
using SolleTo.Utils;

using EvriNex.Infrastructure;
using EvriNex.Windows;
using EvriNex.Content;
using EvriNex.Player;
using System;
using System.Linq;

namespace Game.Gui
{

    /// <summary>
    /// The fields are assigned in the Unity inspector. Each dt or dd container groups the widgets
    /// of one description layout, and Init hides all of them before turning on the ones the current
    /// reward needs.
    /// </summary>
    public sealed class UILobbyGotchaBonusItem : UIBaseBonusItem
    {
        [Header("Common parameters")]
        public UIWidget back;
        public UIButton cross;
        public UILabel title;
        public UITexture icon;

        [Space(10f)]
        [Header("DescriptionTop0 parameters")]
        public UIWidget dt0Container;
        public UILabel dt0Text;

        [Space(10f)]
        [Header("DescriptionTop1 parameters")]
        public UIWidget dt1Container;
        public UISprite dt1icon;
        public UILabel dt1Text;

        [Space(10f)]
        [Header("DescriptionDown0 parameters")]
        public UIWidget dd0Container;
        public UISprite dd0icon;
        public UILabel dd0TextUp;
        public UILabel dd0ValueUp;
        public UILabel dd0TextDown;


        [Space(10f)]
        [Header("DescriptionDown1 parameters")]
        public UIWidget dd1Container;
        public UILabel dd1TextUp;
        public UILabel dd1ValueUp;
        public UILabel dd1TextDown;

        [Space(10f)]
        [Header("DescriptionDown2 parameters")]
        public UIWidget dd2Container;
        public UILabel dd2Text;

        [Space(10f)]
        [Header("DescriptionDown3 parameters")]
        public UIWidget dd3Container;
        public UILabel dd3TextUp;
        public UILabel dd3TextDown;

        /// <summary>
        /// Invoked at the end of OnClose with the _isView flag; the empty default lambda lets
        /// Invoke run when nothing has subscribed.
        /// </summary>
        public System.Action<bool> OnCloseItem = (a) => { };

        /// <summary>
        /// Created by LoadIcon for the latest icon request; OnClose clears its Items.
        /// </summary>
        private CatalogLoader<CatalogItem> _loader;

        /// <summary>
        /// True in view mode. It chooses title0 over title1, selects the money and consumable
        /// layouts, and decides whether OnClose deactivates or destroys the card.
        /// </summary>
        private bool _isView;

        public bool IsView { set => _isView = value; }

        /// <summary>
        /// Sets view mode and copies the item's type into the inherited type field before handing
        /// the item to SetData, so the dispatch in UpdateData sees both.
        /// </summary>
        public void SetViewData(BonusItem bonusItem)
        {
            _isView = true;
            type = bonusItem.bonusItemType;

            SetData(bonusItem);
        }


        /// <summary>
        /// Returns false when the type has no case here or its content lookup fails, which leaves
        /// back hidden. On success it turns back on, the container that OnClose hides again.
        /// </summary>
        public override bool UpdateData()
        {
            var resul = false;

            switch (type)
            {
                case BonusItemType.Artikul:
                    resul = UpdateArtikulBonusItem();
                    break;
                case BonusItemType.MoneyReal:
                case BonusItemType.MoneyGame:
                    resul = UpdateMoneyBonusItem();
                    break;
                case BonusItemType.Skin:
                    resul = UpdateSkinBonusItem();
                    break;
            }

            if (resul)
                back.gameObject.SetActive(true);

            return resul;
        }

        /// <summary>
        /// The artikul id is cast to int for the GameEngineContentMap.Artikuls lookup. The count is
        /// passed along, but Init replaces it with the rating for weapon and armor slots.
        /// </summary>
        private bool UpdateArtikulBonusItem()
        {
            if (GameEngineContentMap.Artikuls.TryGetValue((int)_bonusItem.artikulId, out var artikulData) == false)
                return false;

            ResizeIcon(false);

            Init(_isView, artikulData, _bonusItem.count);

            return true;
        }

        /// <summary>
        /// The bonus item's wear field is cast to MoneyType, and count becomes the amount shown. No
        /// lookup is made, so this path always reports success.
        /// </summary>
        public bool UpdateMoneyBonusItem()
        {
            ResizeIcon(false);

            Init(_isView, (MoneyType)_bonusItem.wear, _bonusItem.count);

            return true;
        }


        /// <summary>
        /// Skins use the narrower icon size and pass no count, so the value is 0.
        /// </summary>
        public bool UpdateSkinBonusItem()
        {
            if(GameEngineContentMap.Skins.TryGetValue((int)_bonusItem.artikulId, out var skinData) == false)
            {
                return false;
            }

            ResizeIcon(true);

            Init(_isView, skinData);

            return true;
        }


        /// <summary>
        /// Clears the loader's items first, then hides back. A view card is only deactivated so it
        /// can be shown again; any other card is destroyed. Unity defers Destroy to the end of the
        /// frame, so the OnCloseItem callback still runs on a live object.
        /// </summary>
        public void OnClose()
        {
            if(_loader != null)
            {
                _loader.Items.Clear();
            }
            back.gameObject.SetActive(false);
            if (_isView)
            {
                gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }

            OnCloseItem.Invoke(_isView);
        }

        /// <summary>
        /// Maps the artikul's slot type to a card kind and picks the extra text. Weapon and armor
        /// slots show the artikul rating instead of the count: a SNIPER with rating 75 received
        /// three times shows 75. Consumables keep the count, and rings and amulets both become
        /// Amulet.
        /// </summary>
        public void Init(bool isView, ArtikulsEntries artikulData, int value)
        {
            string addText0= string.Empty;
            GotchaBonusItemType gotchaType = GotchaBonusItemType.None;

            switch ((ArtikulSlotType)artikulData.artikul_slot_type)
            {
                case ArtikulSlotType.AUTOMATIC:
                case ArtikulSlotType.SNIPER:
                case ArtikulSlotType.MELEE:
                case ArtikulSlotType.MACHINE_GUN:
                case ArtikulSlotType.ROCKET_LAUNCHER:
                case ArtikulSlotType.PISTOL:
                case ArtikulSlotType.SHOTGUN:
                    gotchaType = GotchaBonusItemType.Weapon;
                    value = artikulData.rating;
                    addText0 = UtilsLocalization.Localize("ui.gotcha.bonus_item.inv_weapon");
                    break;
                case ArtikulSlotType.ARMOR:
                    gotchaType = GotchaBonusItemType.Armor;
                    value = artikulData.rating;
                    addText0 = UtilsLocalization.Localize("ui.gotcha.bonus_item.inv_armor");
                    break;
                case ArtikulSlotType.GRENADE:
                    addText0 = UtilsLocalization.Localize("ui.gotcha.bonus_item.grenade_desc");
                    gotchaType = GotchaBonusItemType.Consumable;
                    break;
                case ArtikulSlotType.AID_KIT:
                    addText0 = UtilsLocalization.Localize("ui.gotcha.bonus_item.aid_kit_desc");
                    gotchaType = GotchaBonusItemType.Consumable;
                    break;
                case ArtikulSlotType.BLOCK_1:
                case ArtikulSlotType.BLOCK_2:
                case ArtikulSlotType.BLOCK_3:
                    addText0 = UtilsLocalization.Localize("ui.gotcha.bonus_item.blocks_desc");
                    gotchaType = GotchaBonusItemType.Consumable;
                    break;
                case ArtikulSlotType.RING:
                case ArtikulSlotType.AMULET:
                    gotchaType = GotchaBonusItemType.Amulet;
                    addText0 = UtilsLocalization.Localize("ui.gotcha.bonus_item.inv_charm");
                    
                    break;
            }

            // Returning here skips the icon load, the title and the container reset, so the card
            // keeps whatever it showed before.
            if (gotchaType == GotchaBonusItemType.None) //artikul type is not supported for gotcha
            {
                return;
            }

            Init(isView, gotchaType, artikulData.large_icon, artikulData.GetFullLargeIconPath, artikulData.title, value, addText0);
        }

        /// <summary>
        /// Both currencies share one layout. The localized currency name is passed as the text and
        /// the extra text is left empty. The icon comes from the first inapp entry that matches
        /// each branch's fixed condition.
        /// </summary>
        public void Init(bool isView, MoneyType type, int value)
        {
            string addText0 = type == MoneyType.GAME ? UtilsLocalization.Localize("ui.gotcha.bulletbacks") : UtilsLocalization.Localize("ui.gotcha.gold");
            GotchaBonusItemType gotchaType = type == MoneyType.GAME ? GotchaBonusItemType.MoneyBullet : GotchaBonusItemType.MoneyGold; 

            global::Content.InappsEntries inappEntries = null;
            if (type == MoneyType.GAME)
            {
                inappEntries = global::Content.ContentMap.Inapps.Values.FirstOrDefault(x => x.id == 26);
            }
            else
            {
                inappEntries = global::Content.ContentMap.Inapps.Values.FirstOrDefault(x => x.inapp == "com.mine.shooting.gold3");
            }

            string icon = string.Empty;
            Func<string> path = null;
            // With no matching inapp entry, icon stays empty and path stays null, so LoadIcon
            // returns without loading anything.
            if (inappEntries != null)
            {
                icon = inappEntries.icon;
                path = inappEntries.GetFullIconPath;
            }
            Init(isView, gotchaType, icon, path, addText0, value, string.Empty);
        }


        /// <summary>
        /// Skins show their title at the top and a fixed skin text below, with no number.
        /// </summary>
        public void Init(bool isView, SkinsEntries skinData)
        {
            Init(isView, GotchaBonusItemType.Skin, skinData.preview_picture, skinData.GetFullPreviewPicturePath, skinData.title, 0, string.Empty);
        }


        /// <summary>
        /// All public Init overloads end here. The description containers are hidden at once and
        /// refilled inside the UnityEvent.OnNextUpdate callback with the captured arguments. Until
        /// that callback runs, the card shows only the icon and the title.
        /// </summary>
        private void Init(bool isView, GotchaBonusItemType type, string urlIcon, Func<string> fullUrlPath, string text, int value, string addText0)
        {
            LoadIcon(icon, urlIcon, fullUrlPath);

            title.text = isView ? UtilsLocalization.Localize("ui.gotcha.bonus_item.title0") : UtilsLocalization.Localize("ui.gotcha.bonus_item.title1");
                    

            dt0Container.gameObject.SetActive(false);

            dt1Container.gameObject.SetActive(false);

            dd0Container.gameObject.SetActive(false);

            dd1Container.gameObject.SetActive(false);

            dd2Container.gameObject.SetActive(false);

            dd3Container.gameObject.SetActive(false);


            UnityEvent.OnNextUpdate(()=>
            {
                InitTopDescription(isView, type, text, value);
                InitDownDescription(isView, type, text, value, addText0);
            });            
        }

        /// <summary>
        /// Every non-money kind shows the text in dt0. Money shows dt0 in view mode and otherwise
        /// dt1 with the amount in front. For example, value 500 with the ui.gotcha.gold text gives
        /// "500 " followed by that text, with the sprite chosen by currency.
        /// </summary>
        private void InitTopDescription(bool isView, GotchaBonusItemType type, string text, int value)
        {
            switch (type)
            {
                case GotchaBonusItemType.None:
                case GotchaBonusItemType.Weapon:
                case GotchaBonusItemType.Armor:
                case GotchaBonusItemType.Consumable:
                case GotchaBonusItemType.Skin:
                case GotchaBonusItemType.Amulet:
                case GotchaBonusItemType.Ring:
                    dt0Container.gameObject.SetActive(true);
                    dt0Text.text = text;
                    break;

                case GotchaBonusItemType.MoneyBullet:
                case GotchaBonusItemType.MoneyGold:
                { 
                    if(isView)
                    {
                        dt0Container.gameObject.SetActive(true);
                        dt0Text.text = text;
                    }
                    else
                    {
                        dt1Container.gameObject.SetActive(true);
                        dt1Text.text = value + " " + text;
                        dt1icon.spriteName = type == GotchaBonusItemType.MoneyBullet ? "icon_money_1" : "icon_money_2";
                    }
                }
                break;
            }
        }


        /// <summary>
        /// Turns on at most one lower container per kind: dd0 for the weapon or armor number, dd2
        /// or dd1 for consumables depending on view mode, dd2 for skins and money, and dd3 for
        /// amulets and rings. None has no case here, so all lower containers stay hidden.
        /// </summary>
        private void InitDownDescription(bool isView, GotchaBonusItemType type, string text, int value, string addText0)
        {
            switch (type)
            {
                case GotchaBonusItemType.Weapon:
                case GotchaBonusItemType.Armor:
                    dd0Container.gameObject.SetActive(true);
                    dd0icon.spriteName = type == GotchaBonusItemType.Weapon ? "white_skull" : "icon_armor";
                    dd0TextUp.text = type == GotchaBonusItemType.Weapon ? UtilsLocalization.Localize("ui.gotcha.bonus_item.power") : UtilsLocalization.Localize("ui.gotcha.bonus_item.armor");
                    dd0ValueUp.text = value.ToString();
                    dd0TextDown.text = addText0;
                    break;

                case GotchaBonusItemType.Consumable:
                    if (isView == true)
                    {
                        dd2Container.gameObject.SetActive(true);
                        dd2Text.text = addText0;
                    }
                    else
                    {
                        dd1Container.gameObject.SetActive(true);
                        dd1TextUp.text = UtilsLocalization.Localize("ui.gotcha.bonus_item.menge");
                        dd1ValueUp.text = value.ToString();
                        dd1TextDown.text = addText0;
                    }                    
                    break;

                case GotchaBonusItemType.Skin:
                    dd2Container.gameObject.SetActive(true);
                    dd2Text.text = UtilsLocalization.Localize("ui.gotcha.bonus_item.inv_skin");
                    break;

                case GotchaBonusItemType.Amulet:                
                case GotchaBonusItemType.Ring:
                    dd3Container.gameObject.SetActive(true);
                    dd3TextUp.text = text;
                    dd3TextDown.text = addText0;
                    break;
                case GotchaBonusItemType.MoneyBullet:
                case GotchaBonusItemType.MoneyGold:
                    dd2Container.gameObject.SetActive(true);
                    dd2Text.text = UtilsLocalization.Localize("ui.gotcha.bonus_item.money_desc");
                    break;
            }
        }


        /// <summary>
        /// Returns before touching _loader when either source is missing, so any earlier loader
        /// stays in place. Otherwise it replaces _loader with a new one that loads into the given
        /// texture.
        /// </summary>
        private void LoadIcon(UITexture texture, string url, Func<string> fullUrlPath)
        {
            if (string.IsNullOrEmpty(url) || fullUrlPath == null)
            {
                return;
            }

            _loader = new CatalogLoader<CatalogItem>();

            _loader.Add(texture, texture, _loader.Check(url, fullUrlPath), null, null);

            _loader.Load();
        }


        /// <summary>
        /// Skins get 330 by 400; every other kind gets 400 by 400.
        /// </summary>
        private void ResizeIcon(bool isSkin)
        {
            icon.width = isSkin ? 330 : 400;
            icon.height = isSkin ? 400 : 400;
            
        }

        /// <summary>
        /// None is -1, so Weapon is 0 and the remaining members count up from there.
        /// </summary>
        private enum GotchaBonusItemType
        {
            None = -1,
            Weapon,
            Armor,
            Consumable,
            Skin,
            Amulet,
            Ring,
            MoneyBullet,
            MoneyGold
        }
    }
}
