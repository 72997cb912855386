/*
 * Serializable lobby record: sale and starter pack notification ids, plus counts of how often
 * their popups were shown.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;


[Serializable]
public class LobbySaveData
{
    public int saleId;
    public int startSalePopupShowCount;
    public int battleoverSalePopupShowCount;
    public int starterpackId;
    public int startStarterpackPopupShowCount;
    public int battleoverStarterpackShowCount;
}
