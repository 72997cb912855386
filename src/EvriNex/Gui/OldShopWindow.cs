/*
 * A shop window built on the catalog window base, filled in once on its first showing. A
 * view-change handler calls Build, which takes items and categories from the IShop module, sorts
 * the items, adds one button per item, creates the description panel and selects group 0.
 * Selecting an item fills in that panel, puts the item's artikul stats into the description, and
 * chooses the buy button state by level and then by free slots. Pressing buy only raises
 * BuyButtonPressed; Clear removes the view-change handler.
 */
namespace EvriNex.Gui
{
	using SolleTo.Infrastructure;
	using EvriNex.Content;
	using EvriNex.Managers;
	using EvriNex.Models;
	using System;
	using System.Collections.Generic;
    using System.Globalization;

    [ObsoleteAttribute]
	public class OldShopWindow : CatalogWindow
	{
		/// <summary>
		/// Guards Build so it runs only once, on the first view change while Visible is true.
		/// </summary>
		private bool inited_;
		private ShopItemDescriptionHierarchy shopItemHierarchy_;

		private SlotManager slotManager_;

		/// <summary>
		/// Set by ItemSelect when the id is found in ShopItems, and read by Buy.
		/// </summary>
		private ShopItemsEntries currentItem_;

		/// <summary>
		/// Raised with the selected item's artikulId and its money_cnt price; listeners carry out
		/// the purchase.
		/// </summary>
		public event System.Action<int, int> BuyButtonPressed;

		public OldShopWindow()
			: base(true)
		{
			ViewChanged += HandleViewChanged;

			SingletonManager.Get<SlotManager>(out slotManager_);

			ButtonSet.Up(windowHierarchy.craftNowButton, Buy, ButtonSetGroup.InWindow, true, false);
			windowHierarchy.windowTitleLabel.text = Localisations.Get("UI_MarketButton");
		}

		public UIWidget CrystalsContainer
		{
			get { return windowHierarchy.crystalsContainer;}
		}
		
		private void Buy()
		{
			if (BuyButtonPressed != null)
			{
				BuyButtonPressed(currentItem_.artikulId, currentItem_.money_cnt);
			}
		}

		/// <summary>
		/// Both restrictions hide the button and show the level label. The slot case leaves that
		/// label empty. The level case fills "%level%", so level 5 becomes "5".
		/// </summary>
		private void SetupBuyButton(BuyRestrictionType type, int level)
		{
			var button_sprite = windowHierarchy.craftNowButton.GetComponent<UISprite>();
			if (type == BuyRestrictionType.RestrictBySlots)
			{
				windowHierarchy.leveLabel.text = string.Empty;
				windowHierarchy.craftNowButton.gameObject.SetActive(false);
				windowHierarchy.leveLabel.gameObject.SetActive(true);
				button_sprite.enabled = false;
			}
			else if(type == BuyRestrictionType.RestrictByLevel)
			{
				var str = Localisations.Get("UI_BuyShopItemLevelCap");
				str = str.Replace("%level%", level.ToString());
				windowHierarchy.leveLabel.text = str;
				windowHierarchy.craftNowButton.gameObject.SetActive(false);
				windowHierarchy.leveLabel.gameObject.SetActive(true);
				button_sprite.enabled = false;
			}
			else
			{
				windowHierarchy.craftNowButtonLabel.text = Localisations.Get("UI_BuyShopItem");
				button_sprite.enabled = true;
				windowHierarchy.craftNowButton.gameObject.SetActive(true);
				windowHierarchy.leveLabel.gameObject.SetActive(false);
			}
		}

		public override void Clear()
		{
			// The handler was added in the constructor; it is removed before the base cleanup
			// runs.
			ViewChanged -= HandleViewChanged;
			base.Clear();
		}

		void AddButtons(List<ShopItemsEntries> entries)
		{
			for (int i = 0; i < entries.Count; i++)
			{
				var item = entries[i];
				AddItem(item.title, item.artikulId, item.id, item.categoryId);
			}				
		}

		void Build()
		{		
			IShop shop = GuiModuleHolder.Get<IShop>();

			List<ShopItemsEntries> entries;
			Dictionary<string, ShopCategory> categories;
			shop.GetShopItems(out entries, out categories);

			// Ascending by sort_val, which sets the button order; List.Sort does not keep the
			// order of equal values.
			entries.Sort(delegate(ShopItemsEntries a, ShopItemsEntries b)
			{
				return a.sort_val.CompareTo(b.sort_val);
			});

			AddButtons(entries);
			SetupCategories(categories);

			// The description panel exists only after Build, and ItemSelect relies on it.
			shopItemHierarchy_ = prefabsManager.InstantiateNGUIIn<ShopItemDescriptionHierarchy>( "UIShopItemDescription", windowHierarchy.recipeConsumablesPanel.gameObject );
			SelectGroup(0);
		}

		protected override void ItemSelect(int id)
		{
			ShopItemsEntries item;
			if(GameEngineContentMap.ShopItems.TryGetValue(id, out item))
			{
				currentItem_ = item;
				shopItemHierarchy_.gameObject.SetActive(true);
				shopItemHierarchy_.itemTitle.text = item.title;
				nguiManager.SetIconSprite(shopItemHierarchy_.itemIcon, item.artikulId.ToString());
				shopItemHierarchy_.price.text = item.money_cnt.ToString();
				var descr = item.description;
				ArtikulsEntries artikul;
				int speed;
				if(GameEngineContentMap.Artikuls.TryGetValue(item.artikulId, out artikul))
				{
					// Attacks per ten time units, truncated. For example, a cooldown of 4 gives
					// 2.5, which becomes 2.
					speed = (int)(10f / artikul.cooldown);
					descr = descr.Replace("%hit%", artikul.damage.ToString());
					// Invariant culture keeps a dot as the decimal separator whatever the locale.
					descr = descr.Replace("%range%", artikul.weapon_range.ToString(CultureInfo.InvariantCulture));
					descr = descr.Replace("%durability%", artikul.durability.ToString(CultureInfo.InvariantCulture));
					descr = descr.Replace("%speed%", speed.ToString(CultureInfo.InvariantCulture));
				}
				shopItemHierarchy_.itemDescription.text = descr;
				var type = BuyRestrictionType.Available;
				// The level check comes first. Free slots are checked only when the player's level
				// is high enough, for one unit of the artikul.
				if (item.requiredLevel > myPlayerManager_.model.level)
				{
					type = BuyRestrictionType.RestrictByLevel;
				}
				else
				{
					SlotData slot;
					if(!slotManager_.GetFirstAvailableSlot((ushort)item.artikulId, 1, false, out slot))
					{
						type = BuyRestrictionType.RestrictBySlots;	
					}
				}
				SetupBuyButton(type, item.requiredLevel);
			}
			else
			{
				// Unknown ids hide the description panel, and the base selection still runs.
				shopItemHierarchy_.gameObject.SetActive(false);
			}
			base.ItemSelect(id);
		}

		void HandleViewChanged(object sender, BoolEventArguments e)
		{
			if (Visible && !inited_)
			{
				Build();
				inited_ = true;
			}
		}
		
		private void SetupCategories(Dictionary<string, ShopCategory> categories)
		{
			// Every tab button is deactivated, whatever categories holds.
			for (int i = 0; i < windowHierarchy.tabButtons.Length; i++)
			{
				bool enabled = false;
				var tabButton = windowHierarchy.tabButtons[i];
				tabButton.gameObject.SetActive(enabled);
			}
		}
	}
}
