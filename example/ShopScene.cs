// The parts of the shop that the scene load cannot fill by itself: the shop screen and the coin pop-up
// each hold a coin list (a row for the rewarded video, index 0, and one row per coin pack), the shop
// screen also the three daily offers with their countdown, a button per chest sold for coins and the
// old single-card list. Called from SceneBuilder's Setups table. The offers' block art comes from
// MatchScene's MatchAssets, which wakes before the managers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static SceneBuilder;
using UnityEngine.UI;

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
        new GameObject("ShopBlockSkillLeftTimePanel").AddComponent<ShopBlockSkillLeftTimePanel>().transform.SetParent(shop.transform, false);

        foreach (TreasureType.Type type in new[] { TreasureType.Type.Blonze, TreasureType.Type.Silver, TreasureType.Type.Gold, TreasureType.Type.Big, TreasureType.Type.Crystal })
        {
            GameObject chestObject = new GameObject("ShopTreasureBoxPanel" + type);
            chestObject.transform.SetParent(shop.transform, false);
            chestObject.AddComponent<ShopTreasureBoxPanel>().treasureType = type;
        }

        GameObject cardsObject = new GameObject("ShopCardPanel");
        cardsObject.transform.SetParent(shop.transform, false);
        ShopCardPanel cards = cardsObject.AddComponent<ShopCardPanel>();
        GameObject cardObject = new GameObject("ShopCard");
        cardObject.transform.SetParent(cardsObject.transform, false);
        Set(cards, "shopCardTemplate", cardObject.AddComponent<ShopCard>());
        // Nothing in the scripts fills or opens this list any more.
        cardsObject.SetActive(false);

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

}
