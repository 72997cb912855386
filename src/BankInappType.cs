/// <summary>
/// Bank tabs, and the type_id of an inapp entry that picks its tab: real-money packs (1) sit on
/// the bullet-bucks tab, packs bought with soft currency (2) on the gold tab.
/// </summary>
public enum BankInappType
{
    NONE = 0,
    BULLETBUCKS = 1,
    Crystals = 1,
    GOLD = 2,
    Soft = 2,
    CASE = 3
}
