/// <summary>
/// Bank tabs, and the type_id of an inapp entry that picks its tab: packs bought with soft
/// currency (1) sit on the bullet-bucks tab, real-money packs (2) on the gold tab.
/// </summary>
public enum BankInappType
{
    NONE = 0,
    BULLETBUCKS = 1,
    Soft = 1,
    GOLD = 2,
    Crystals = 2,
    CASE = 3
}
