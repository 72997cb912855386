/*
 * Serializable record of platform notification ids saved by NotificationsDataSaver;
 * NotificationsManager reads 0 in any field as nothing pending and writes 0 after cancelling.
 */
using System;
using UnityEngine;


[Serializable]
public class NotificationsSaveData
{
    public int comeBack1Id;
    public int comeBack2Id;
    public int comeBack3Id;
    public int comeBack4Id;
    public int comeBack5Id;
    public int specialOfferId;

    public int chestOpenedId;
    public int chestOpened2Id;
    public int chestGotIdleId;

    public int chestAssassinsId;
    public int chestDailyId;

    public int lobbyGotchaId;
    public int saleId;
    public int starterpackId;
}
