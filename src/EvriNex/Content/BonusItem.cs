using System;

namespace EvriNex.Content
{
    public enum BonusItemType
    {
        None,
        Artikul,
        Skin,
        MoneyGame,
        MoneyReal,
        Bonus,
        Exp
    }

    /// <summary>
    /// One reward as the windows show it, read from a bonus entry or a server bonus message
    /// (type_id, field, value, value2). ARTIKUL, SKIN and BONUS: value is the artikul, skin or
    /// nested bonus id and value2 the count; MONEY: value is the money type (kept in wear) and
    /// value2 the amount; EXP: value is the exp to start from and value2 the exp gained (in wear).
    /// </summary>
    public class BonusItem
    {
        public BonusItemType bonusItemType;
        public ushort artikulId;
        public int count;
        public int wear;
        public bool temp;
        public string title = string.Empty;
        public string description = string.Empty;
        public float probFake;

        public BonusItem(string typeId, string field, int value, int value2)
            : this(typeId, field, value, value2, 0, string.Empty)
        {
        }

        /// <summary>
        /// Bit 0 of flags marks an item given for the current level only (a temp slot).
        /// </summary>
        public BonusItem(string typeId, string field, int value, int value2, int flags, string description)
        {
            this.description = description;
            temp = (flags & 1) != 0;
            switch (typeId)
            {
                case "ARTIKUL":
                    bonusItemType = BonusItemType.Artikul;
                    artikulId = (ushort)value;
                    count = value2;
                    if (GameEngineContentMap.Artikuls != null && GameEngineContentMap.Artikuls.TryGetValue(value, out var artikul))
                    {
                        title = artikul.title;
                    }
                    break;
                case "SKIN":
                    bonusItemType = BonusItemType.Skin;
                    artikulId = (ushort)value;
                    count = value2;
                    if (GameEngineContentMap.Skins != null && GameEngineContentMap.Skins.TryGetValue(value, out var skin))
                    {
                        title = skin.title;
                    }
                    break;
                case "BONUS":
                    bonusItemType = BonusItemType.Bonus;
                    artikulId = (ushort)value;
                    count = value2;
                    break;
                case "MONEY":
                    bonusItemType = value == (int)Game.MoneyType.REAL ? BonusItemType.MoneyReal : BonusItemType.MoneyGame;
                    wear = value;
                    count = value2;
                    break;
                case "EXP":
                    bonusItemType = BonusItemType.Exp;
                    count = value;
                    wear = value2;
                    break;
                default:
                    bonusItemType = BonusItemType.None;
                    break;
            }
        }

        public BonusItem(BonusItemsEntries entry)
            : this(entry.type_id, entry.field, entry.value, entry.value2)
        {
            probFake = entry.prob;
        }
    }
}
