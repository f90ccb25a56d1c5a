/*
 * Maps a treasure sequence index to a treasure type using a fixed 71-step cycle of Silver, Big,
 * Gold and Blonze entries.
 */
using UnityEngine;

public class NextTreasureUtility : MonoBehaviour
{
    public static TreasureType.Type NextType(int index)
    {
        // Of the 71 remainders, 14 give Silver, 2 give Big, 1 gives Gold and the other 54 fall to
        // Blonze. Example: index 74 gives 74 % 71 = 3, so Silver, while index 71 gives 0, so
        // Blonze. A negative index gives a negative remainder in C#, matches no case and returns
        // Blonze.
        switch (index % 71)
        {
            case  3: return TreasureType.Type.Silver;
            case  7: return TreasureType.Type.Silver;
            case 11: return TreasureType.Type.Big;
            case 15: return TreasureType.Type.Silver;
            case 19: return TreasureType.Type.Silver;
            case 23: return TreasureType.Type.Silver;
            case 28: return TreasureType.Type.Silver;
            case 32: return TreasureType.Type.Gold;
            case 36: return TreasureType.Type.Silver;
            case 40: return TreasureType.Type.Silver;
            case 44: return TreasureType.Type.Silver;
            case 48: return TreasureType.Type.Silver;
            case 53: return TreasureType.Type.Big;
            case 57: return TreasureType.Type.Silver;
            case 61: return TreasureType.Type.Silver;
            case 65: return TreasureType.Type.Silver;
            case 70: return TreasureType.Type.Silver;
            default: return TreasureType.Type.Blonze;
        }
    }
}
