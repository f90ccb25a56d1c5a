/*
 * Holds which items the player has switched on, one flag per ItemType.Type value indexed by the
 * value's number, and prices them: TotalCoin adds ItemType.Coin for each enabled item.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


/*
 * 現在選択アイテムセットクラス
 */
public class ItemSet
{
    //使用するか
    public List<bool> itemUseList;

    public ItemSet()
    {
        itemUseList = new List<bool>();

        // All items start off. The list length follows the enum, so the enum values must run from
        // 0 to n−1 as declared.
        var itemTypeLength = Enum.GetValues(typeof(ItemType.Type)).Length;
        for(int index = 0; index < itemTypeLength ; ++index)
        {
            itemUseList.Add(false);
        }
    }

    public int TotalCoin()
    {
        int length = Enum.GetValues(typeof(ItemType.Type)).Length;

        int coinAmount = 0;
        for(int index = 0; index < length ; ++index)
        {
            if(itemUseList[index])
            {
                // Example: VisibilityEnemyBlock and IncreaseSkillNumber on gives 1 + 10 = 11.
                coinAmount += ItemType.Coin((ItemType.Type)index);
            }
        }

        return coinAmount;
    }

    public bool IsItemEnable(ItemType.Type type)
    {
        int length = Enum.GetValues(typeof(ItemType.Type)).Length;
        for(int index = 0; index < length ; ++index)
        {
            if(index == (int)type )
            {
                return itemUseList[index];
            }
        }

        // Reached only for a value outside the enum's range.
        return false;
    }

    public void ItemEnable(ItemType.Type type, bool enable)
    {
        int length = Enum.GetValues(typeof(ItemType.Type)).Length;
        for(int index = 0; index < length ; ++index)
        {
            if(index == (int)type )
            {
                // A value outside the range changes nothing.
                itemUseList[index] = enable;
            }
        }
    }
}


/*
 * アイテムタイプクラス
 */
public class ItemType
{
    public enum Type
    {
        VisibilityEnemyBlock,
        IncreaseSkillNumber,
        VisibilityNextBlock
    }

    public static int Coin(ItemType.Type type)
    {
        if(type == Type.VisibilityEnemyBlock)
        {
            return 1;
        }
        else if(type == Type.VisibilityNextBlock)
        {
            return 2;
        }
        else if(type == Type.IncreaseSkillNumber)
        {
            return 10;
        }

        // Any type not listed above costs nothing.
        return 0;
    }

    public const float IncreaseTimeRating = 1.5f;
}
