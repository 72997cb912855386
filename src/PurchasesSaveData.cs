/*
 * Serializable purchase log: a wrapper object around an array of entries, a shape JsonUtility can
 * write where a bare top-level array fails. Each entry keeps order, price, currency and signature
 * data.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[Serializable]
public class PurchasesSaveData
{
	public PurchaseSaveData[] purchases;
}

[Serializable]
public class PurchaseSaveData
{
	public int id;
	public string pf;
	public string udid;
	public string orderId;
	public string inapp;
	public string commonInapp;
	public string currency;
	public double price;
	public int moneyType;
	public int money;
	public string signature;
	public string purchaseData;
}
