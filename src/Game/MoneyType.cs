namespace Game
{
    /// <summary>
    /// The money types of prices, balances and bonus items, as the content numbers them: 1 the
    /// crystals (CrystalsAmount, BonusItemType.MoneyReal, the bank's GOLD tab, icon_money_2), 2 the
    /// gold (GameMoneyAmount, BonusItemType.MoneyGame, the bank's BULLETBUCKS tab, icon_money_1).
    /// </summary>
    public enum MoneyType
    {
        GAME = 2,
        REAL = 1
    }
}
