/*
 * Renders each level of card types 21 and 22 on the serialized block, screenshots it into a PNG
 * and logs a comma-separated table of per-level shape statistics. Update starts the SaveImpl
 * coroutine once. The coroutine loops over types and levels, sets the block, waits, measures its
 * elements into DebugInfo rows and captures the screen. When every level of both types is done, it
 * passes the grouped rows to Output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockImagePanel : MonoBehaviour
{
    [SerializeField]
    private Block block;

    /// <summary>
    /// Set on the first Update, so the capture coroutine starts only once for this component.
    /// </summary>
    bool saved = false;

    private void Update()
    {
        if (saved == false)
        {
            saved = true;
            StartCoroutine(this.SaveImpl());
        }
    }

    IEnumerator SaveImpl()
    {
        List<List<DebugInfo>> infoLists = new List<List<DebugInfo>>();
        // Each i is cast to a card type, so only the values 21 and 22 are rendered.
        for (int i = 21; i < 23; i++)
        {
            List<DebugInfo> infoList = new List<DebugInfo>();
            var cardType = (BlockType.CardType)i;
            int maxLevel = BlockType.MaxLevel(cardType);
            for (int level = 1; level <= maxLevel; level++)
            {
                int exp = BlockCardTypeInfo.LevelExp(level);
                var info = new BlockCardTypeInfo(cardType, exp);
                block.SetType(info, true);
                block.NoDragType();

                // This pause comes between setting the type and reading the block's elements.
                yield return new WaitForSeconds(0.1f);

                var debugInfo = new DebugInfo();
                debugInfo.name = cardType.ToString();
                debugInfo.blockNum = block.elements.Count;

                int flagNum = 0;

                // These starting extremes are replaced by the first element whose coordinates lie
                // between -100 and 100.
                int minX = 100;
                int minY = 100;
                int maxX = -100;
                int maxY = -100;
                foreach (var e in block.elements)
                {
                    if (e.isBan)
                    {
                        flagNum++;
                    }

                    if (minX > e.x)
                    {
                        minX = e.x;
                    }
                    if (maxX < e.x)
                    {
                        maxX = e.x;
                    }
                    if (minY > e.y)
                    {
                        minY = e.y;
                    }
                    if (maxY < e.y)
                    {
                        maxY = e.y;
                    }
                }

                debugInfo.flagNum = flagNum;
                // Counts the empty cells in the elements' bounding box. For example, five elements
                // spanning x 0..2 and y 0..1 give 3*2-5 = 1.
                debugInfo.surroundLevel = ((maxX - minX + 1) * (maxY - minY + 1)) - debugInfo.blockNum;

                infoList.Add(debugInfo);

                this.SaveImage(i, level);

                // Application.CaptureScreenshot writes the file at the end of the frame, so this
                // wait keeps the current level on screen before the next SetType.
                yield return new WaitForSeconds(0.4f);
            }
            infoLists.Add(infoList);
        }

        Output(infoLists);
    }

    /// <summary>
    /// One line per card type: the name, then blockNum, flagNum, surroundLevel per level, each
    /// followed by a comma. infoList[0] needs at least one level per type.
    /// </summary>
    private void Output(List<List<DebugInfo>> infoLists)
    {
        // The whole table is built into one string, so it appears as a single log entry.
        string value = string.Empty;
        foreach (var infoList in infoLists)
        {
            value += infoList[0].name;
            value += ",";

            foreach (var debugInfo in infoList)
            {
                value += debugInfo.blockNum;
                value += ",";

                value += debugInfo.flagNum;
                value += ",";

                value += debugInfo.surroundLevel;
                value += ",";
            }

            value += Environment.NewLine;
        }

        Debug.Log(value);
    }

    private void SaveImage(int cardType, int level)
    {
        // The path is relative to the project folder. For example, type 21 at level 3 gives
        // Assets/Develops/picture21-3.png, and a rerun overwrites it.
        Application.CaptureScreenshot("Assets/Develops/picture" + cardType + "-" + level + ".png");
    }

    /// <summary>
    /// Holds one row of Output: the measurements for one card type at one level.
    /// </summary>
    public class DebugInfo
    {
        public string name;

        public int blockNum;
        public int flagNum;
        public int surroundLevel;
    }
}
