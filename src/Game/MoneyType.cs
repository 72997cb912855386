namespace Game
{
    /// <summary>
    /// The money types of prices, balances and bonus items: 1 is shown with the bullet icon
    /// (icon_money_1), 2 with the gold icon (icon_money_2).
    /// </summary>
    public enum MoneyType
    {
        GAME = 1,
        REAL = 2
    }
}
