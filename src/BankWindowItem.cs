/*
 * Holds the scene references for one row of the bank window: title and icon, a money value, a
 * button priced in game money, an in-app purchase button, and a sale block showing old and new
 * price.
 */
using UnityEngine;
using SolleTo;
using SolleTo.Infrastructure;
using SolleTo.Utils;
using Game.Banking;
using EvriNex.Banking;

public class BankWindowItem : MonoBehaviour
{
    public UIWidget widget;
    public UILabel title;
    public UITexture icon;

    public UISprite moneyIcon;
    public UILabel moneyValue;

    public UIButton buyGameMoneyBtn;
    public UISprite buyGameMoneyIcon;
    public UILabel buyGameMoneyValue;
    public UIButton buyInappBtn;
    public UILabel buyInappValue;

    public UIEventTrigger trigger;

    public UIWidget moneyContainer;
    public UIWidget saleContainer;
    public UILabel oldPrice;
    public UILabel newPrice;
    public UISprite newPriceSprite;
}
