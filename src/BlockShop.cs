/*
 * Every block card type gets the same fixed price of 100, whatever the argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockShop : MonoBehaviour
{
    public static int BlockPrice(BlockCardTypeInfo type)
    {
        return 100;
    }
}
