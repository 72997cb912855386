/*
 * Keeps the widget references for one shop item's display and sets up its icon when created. Awake
 * copies the icon texture of ShopHudProject.lastItem, when there is one, and scales it up by 1.25.
 * Start then moves the icon to y = 26, sets its width to 380, and shows lastItem's next upgrade
 * power value at once. The file also has an empty CatalogItem subclass and a plain data holder
 * with an id, a shop entry, a skin entry and a skin flag.
 */
using UnityEngine;
using EvriNex.Windows;
using DG.Tweening;
using EvriNex;
using EvriNex.Content;

namespace Game.Gui
{
   public class ShopHudItemHierarchy : MonoBehaviour
   {
      public UIWidget widget;
      public UILabel title;
      public UILabel titleUp;
      public UITexture icon;
      public UILabel amount;
      public UIWidget equipped;
      public UILabel equippedLabel;
      public UIWidget powerContainer;
      public UISprite power;
      public UILabel powerLabel;
      public UILabel powerValue;
      public UILabel powerDiffValue;
      public UILabel powerMaxValue;
      public UISprite powerArrow;
      public UISprite powerIcon;
      public UICustomAnchor powerAnchor;
      public UILabel wearExpValue;
      public ShopHudItemScaler scaler;
      public UITexture iconSkin;
      
      public UIWidget upgradeLevelIcon;
      public UILabel upgradeLevelText;
      
      public UIWidget maxText;

      public ShopHudItemAnimatedPowerValue powerValueForUpgrade;
      
      void Awake()
      {
         // Unity runs Awake before Start on the same object, so the texture is already copied when
         // Start resizes the icon.
         if (ShopHudProject.lastItem != null) 
         {
            icon.mainTexture = ShopHudProject.lastItem.icon.mainTexture;
            icon.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
         }
      }

      void Start()
      {
         // Only y changes here, so the icon keeps its x and z placement from the scene.
         var pos = icon.transform.localPosition;
         icon.transform.localPosition = new Vector3(pos.x, 26, pos.z);
         icon.width = 380;

         // The icon is moved and resized even without lastItem, but the power text is set only
         // when lastItem exists.
         if (ShopHudProject.lastItem != null)
            powerValueForUpgrade.SetValueTextInstantly(ShopHudProject.lastItem.powerValueForUpgrade.nextValue);
      }
      
   }

   public class ShopHudCatalogItem : CatalogItem
   {
      
   }

   public class ShopItemData
   {
      public int id;
      public ShopItemsEntries shopData;
      public SkinsEntries skinData;
      public bool isSkin;
   }
}
