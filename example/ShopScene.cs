// The parts of the shop that the scene load cannot fill by itself: the shop screen and the coin pop-up
// each hold a coin list (a row for the rewarded video, index 0, and one row per coin pack), the shop
// screen also the three daily offers with their countdown, a button per chest sold for coins and the
// old single-card list. Called from SceneBuilder's Setups table. The offers' block art is an asset in
// the editor's scene; ShopAssets gives it to them once the scene is loaded, before any script wakes
// (the shop manager draws the offers in its Awake on a first start).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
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

        SceneBuilder.Manager.AddComponent<ShopAssets>();
    }

    // After the scene load: one placeholder BlockGroup per shape type (as many images as the shape has
    // squares) for the offers' blocks.
    public static void LoadAssets()
    {
        GameObject prefabs = new GameObject("ShopPrefabs");
        prefabs.transform.SetParent(SceneBuilder.Manager.transform, false);
        prefabs.SetActive(false);
        List<BlockGroup> groups = new List<BlockGroup>();
        foreach (BlockType.ShapeType shape in Enum.GetValues(typeof(BlockType.ShapeType)))
        {
            GameObject groupObject = new GameObject("BlockGroup" + shape);
            groupObject.transform.SetParent(prefabs.transform, false);
            BlockGroup group = groupObject.AddComponent<BlockGroup>();
            List<RawImage> images = new List<RawImage>();
            for (int i = 0; i < BlockType.BlockElements(shape, 0).Count; i++)
            {
                GameObject image = new GameObject("Image" + i);
                image.transform.SetParent(groupObject.transform, false);
                images.Add(image.AddComponent<RawImage>());
            }
            Set(group, "images", images);
            groups.Add(group);
        }
        GameObject ban = new GameObject("BlockBan");
        ban.transform.SetParent(prefabs.transform, false);
        ban.AddComponent<RawImage>();
        foreach (ShopBlockSkillPanel offer in SceneBuilder.Canvas.GetComponentsInChildren<ShopBlockSkillPanel>(true))
        {
            Block block = (Block)Get(offer, "block");
            Set(block, "groups", groups);
            Set(block, "banPrefab", ban);
        }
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

    private static object Get(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }
}

// Gives the shop its assets once the scene is loaded (see ShopScene); on the manager object itself, so it
// wakes before the managers under it.
public class ShopAssets : MonoBehaviour
{
    void Awake()
    {
        ShopScene.LoadAssets();
    }
}
