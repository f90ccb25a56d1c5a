// The parts of the shop that the scene load cannot fill by itself: the shop screen and the coin pop-up
// each hold a coin list (a row for the rewarded video, index 0, and one row per coin pack), the shop
// screen also the three daily offers. Called from SceneBuilder's Setups table.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class ShopScene
{
    public static void SetUpCoinPurchasePopup(CoinPurchasePopup popup)
    {
        Set(popup, "coinPurchasePanel", CoinList(popup.transform));
    }

    public static void SetUpShopPanel(ShopPanel shop)
    {
        Set(shop, "coinPurchasePanel", CoinList(shop.transform));

        GameObject offersObject = new GameObject("ShopBlockSkillRootPanel");
        offersObject.transform.SetParent(shop.transform, false);
        ShopBlockSkillRootPanel offers = offersObject.AddComponent<ShopBlockSkillRootPanel>();
        List<ShopBlockSkillPanel> offerPanels = new List<ShopBlockSkillPanel>();
        for (int i = 0; i < 3; i++)
        {
            GameObject offerObject = new GameObject("ShopBlockSkillPanel" + i);
            offerObject.transform.SetParent(offersObject.transform, false);
            ShopBlockSkillPanel offer = offerObject.AddComponent<ShopBlockSkillPanel>();
            offer.index = i;
            offerPanels.Add(offer);
        }
        Set(offers, "shopBlockSkillPanels", offerPanels);
        Set(shop, "shopBlockSkillRootPanel", offers);
    }

    private static CoinPurchasePanel CoinList(Transform parent)
    {
        GameObject listObject = new GameObject("CoinPurchasePanel");
        listObject.transform.SetParent(parent, false);
        CoinPurchasePanel list = listObject.AddComponent<CoinPurchasePanel>();

        List<CoinRowPanel> rows = new List<CoinRowPanel>();
        for (int i = 0; i <= PurchaseID.CoinPackNumber; i++)
        {
            GameObject rowObject = new GameObject("CoinRowPanel" + i);
            rowObject.transform.SetParent(listObject.transform, false);
            CoinRowPanel row = rowObject.AddComponent<CoinRowPanel>();
            row.index = i;
            rows.Add(row);
        }
        Set(list, "coinRowPanels", rows);
        return list;
    }

    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
