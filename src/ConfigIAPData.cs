/*
 * Reads tab-separated in-app purchase rows into ConfigIAPItem records and, once loading ends,
 * sorts their product ids into consumable, non-consumable and subscription lists by type.
 */
using UnityEngine;
using System.Collections.Generic;
using FileHelpers;

/// <summary>
/// FileHelpers attributes: tab-delimited, header row skipped, empty lines and lines starting with
/// // ignored.
/// </summary>
[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines]
[IgnoreCommentedLines("//")]
public class ConfigIAPItem
{
    public string productID;
    public int type; // 0: consumable, 1: non-consumable, 2: Subscription
    public int Discount;
}

public class ConfigIAPData : GConfigDataTable<ConfigIAPItem>
{
    public List<string> consumableProductIDs = new List<string>();
    public List<string> nonConsumableProductIDs = new List<string>();
    public List<string> subscriptionProductIDs = new List<string>();

    public List<ConfigIAPItem> iapDataList = new List<ConfigIAPItem>();

    public ConfigIAPData() : base("ConfigIAPData")
    {
    }

    /// <summary>
    /// Every record goes into iapDataList; a type outside 0 to 2 is logged and its id lands in no
    /// product-id list. The lists are appended to, not cleared.
    /// </summary>
    protected override void OnDataLoaded()
    {
        for (int i = 0, count = records.Count; i < count; i++)
        {
            iapDataList.Add(records[i]);
            switch (records[i].type)
            {
                case 0:
                    consumableProductIDs.Add(records[i].productID);
                    break;
                case 1:
                    nonConsumableProductIDs.Add(records[i].productID);
                    break;
                case 2:
                    subscriptionProductIDs.Add(records[i].productID);
                    break;
                default:
                    Debug.LogError("CAN NOT DEFINE TYPE IAP OF PRODUCT ID " + records[i].productID);
                    break;
            }
        }
    }
}
