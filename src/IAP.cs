/*
 * Serializable in-app purchase offer: name, price with prefix, rewards, premium flag, store ID.
 */
using UnityEngine;

[System.Serializable]
public struct IAP
{
    public string name;

    public float cost;
    public string costCurrencyPrefix;

    public int reward;
    public int additionalReward;

    public bool isPremium;
    public string storeID;
}
