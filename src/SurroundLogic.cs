/*
 * Finds the areas one side has enclosed. Every cell not owned by that side is flood-filled into
 * 4-connected groups, and a group counts only if none of its cells lies on the board edge. The
 * public methods run this search and return the groups, their total cell count, or a breakdown
 * into empty, enemy and banned cells. All work uses a BoardInfo copy, and a shared 256-entry
 * visited list keeps each cell in exactly one group.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 陣地囲いの判定
/// </summary>
public class SurroundLogic : MonoBehaviour
{
    /// <summary>
    /// Totals filled by SurroundCellInfo. A banned cell adds to flagNumber and also to either
    /// emptyNumber or enemyNumber.
    /// </summary>
    public class SurroundInfo
    {
        public int enemyNumber;
        public int emptyNumber;
        public int flagNumber;
    }

    /// <summary>
    /// 実際に囲っているセルを算出する
    /// </summary>
    /// <param name="cellInfoes">実際のセル情報</param>
    /// <returns>セル一覧のリスト</returns>
    public static List<List<CellInfo>> CalcSurround(List<CellInfo> cellInfoes, bool isBlack)
    {
        // Works on a copy, so the returned CellInfo objects are not the caller's own; match them
        // back by x and y.
        BoardInfo boardInfo = new BoardInfo(cellInfoes);
        var surroundCellInfoes = SurroundedGroup(boardInfo, isBlack);
        return surroundCellInfoes;
    }

    /// <summary>
    /// Sums the sizes of the enclosed groups, e.g. groups of 3 and 1 cells give 4.
    /// </summary>
    public static int SurroundCellNumber(BoardInfo boardInfo, bool isBlack)
    {
        var seaCellGroup = SurroundedGroup(boardInfo, isBlack);
        int surroundCellNumber = 0;
        for (var i = 0; i < seaCellGroup.Count; i++)
        {
            surroundCellNumber += seaCellGroup[i].Count;
        }
        return surroundCellNumber;
    }

    public static SurroundInfo SurroundCellInfo(BoardInfo boardInfo, bool isBlack)
    {
        var seaCellGroup = SurroundedGroup(boardInfo, isBlack);
        var surround = new SurroundInfo();
        for (var i = 0; i < seaCellGroup.Count; i++)
        {
            var cellGroup = seaCellGroup[i];
            foreach (var cell in cellGroup)
            {
                // 表記によって分ける
                // ・囲んだ陣地の内訳
                // ・相手ブロック
                // ・囲んだ数
                // ・着手禁止数 : を表示する。

                if (cell.state == Cell.State.Empty) // 空マス
                {
                    surround.emptyNumber++;
                }
                else // 敵ブロック
                {
                    // Any non-empty cell here belongs to the other side, because the side's own
                    // cells never enter a group.
                    surround.enemyNumber++;
                }
                if (cell.isBan)
                {
                    surround.flagNumber++;
                }
            }
        }
        return surround;
    }

    /// <summary>
    /// 陣地となるグループを穴抜けで判定する
    /// </summary>
    /// <param name="boardInfo">実際のセル情報</param>
    /// <returns>陣地グループ</returns>
    private static List<List<CellInfo>> SurroundedGroup(BoardInfo boardInfo, bool isBlack)
    {
        List<List<CellInfo>> surroundGroup = new List<List<CellInfo>>();
        var cellGroup = CreateCellGroup(boardInfo, isBlack);

        for (int i = 0; i < cellGroup.Count; i++)
        {
            var cells = cellGroup[i];
            // A cell in row or column 1 or 16 marks the group as open. For example, a pocket
            // touching x = 16 is dropped even if the side's blocks close it on every other side.
            bool hasWall = false;
            foreach (var cell in cells)
            {
                if (cell.x == 1 || cell.x == Cell.CellColumnNumber)
                {
                    hasWall = true;
                }
                if (cell.y == 1 || cell.y == Cell.CellColumnNumber)
                {
                    hasWall = true;
                }
            }
            if (!hasWall)
            {
                surroundGroup.Add(cellGroup[i]);
            }
        }

        return surroundGroup;
    }

    private static List<List<CellInfo>> CreateCellGroup(BoardInfo boardInfo, bool isBlack)
    {
        List<List<CellInfo>> cellGroups = new List<List<CellInfo>>();
        // One visited flag per cell, using the same index as BoardInfo.GetCell, so a cell reached
        // from an earlier start is not used to start a new group.
        List<bool> checkList = new List<bool>();
        var checkerLength = Cell.CellColumnNumber * Cell.CellColumnNumber;
        for (var i = 0; i < checkerLength; i++ )
        {
            checkList.Add(false);
        }
        for (var x = 1; x <= Cell.CellColumnNumber; x++)
        {
            for (var y = 1; y <= Cell.CellColumnNumber; y++)
            {
                var cell = boardInfo.GetCell(x, y);
                if (isBlack && cell.state == Cell.State.Black)
                {
                    continue;
                }
                else if (!isBlack && cell.state == Cell.State.White)
                {
                    continue;
                }
                else
                {
                    // The start cell is marked before the fill so that its neighbours cannot add
                    // it a second time.
                    if (!checkList[(x - 1) * Cell.CellColumnNumber + (y - 1)])
                    {
                        checkList[(x - 1) * Cell.CellColumnNumber + (y - 1)] = true;
                        cellGroups.Add(CollectCellInGroup(boardInfo, cell, isBlack, checkList));
                    }

                }
            }
        }
        return cellGroups;
    }

    private static List<CellInfo> CollectCellInGroup(BoardInfo boardInfo, CellInfo cell, bool isBlack, List<bool> checkList) {
        List<CellInfo> cellGroup = new List<CellInfo>();
        cellGroup.Add(cell);
        for (var i = 0; i < 4; i++)
        {
            // The loop offsets are i=0 (0,-1), i=1 (-1,0), i=2 (0,+1) and i=3 (+1,0), which are
            // the four orthogonal neighbours.
            var x = cell.x + (i % 2 == 1 ? i - 2 : 0);
            var y = cell.y + (i % 2 == 0 ? i - 1 : 0);
            if (x < 1 || x > Cell.CellColumnNumber)
            {
                continue;
            }
            if (y < 1 || y > Cell.CellColumnNumber)
            {
                continue;
            }
            var nextCell = boardInfo.GetCell(x, y);

            if (isBlack && nextCell.state == Cell.State.Black)
            {
                continue;
            }
            else if (!isBlack && nextCell.state == Cell.State.White)
            {
                continue;
            }
            // The shared visited flag stops a cell from joining the group twice or joining a
            // second group.
            if (checkList[(x - 1) * Cell.CellColumnNumber + (y - 1)])
            {
                continue;
            }

            cellGroup.Add(nextCell);
            // 追加したセルはチェック済みにする
            checkList[(x - 1) * Cell.CellColumnNumber + (y - 1)] = true;
            // 隣接セルでさらに検索してリストを拡張する。
            CollectCellInGroup(boardInfo, cellGroup, nextCell, isBlack, checkList);
        }
        return cellGroup;
    }

    /// <summary>
    /// Does the same neighbour walk as above but appends to the caller's list instead of starting a
    /// new one.
    /// </summary>
    private static void CollectCellInGroup(BoardInfo boardInfo, List<CellInfo> cellGroup, CellInfo cell, bool isBlack, List<bool> checkList)
    {
        for (var i = 0; i < 4; i++)
        {
            var x = cell.x + (i % 2 == 1 ? i - 2 : 0);
            var y = cell.y + (i % 2 == 0 ? i - 1 : 0);
            if (x < 1 || x > Cell.CellColumnNumber)
            {
                continue;
            }
            if (y < 1 || y > Cell.CellColumnNumber)
            {
                continue;
            }
            var nextCell = boardInfo.GetCell(x, y);

            if (isBlack && nextCell.state == Cell.State.Black)
            {
                continue;
            }
            else if (!isBlack && nextCell.state == Cell.State.White)
            {
                continue;
            }
            if (checkList[(x - 1) * Cell.CellColumnNumber + (y - 1)])
            {
                continue;
            }

            cellGroup.Add(nextCell);
            // 追加したセルはチェック済みにする
            checkList[(x - 1) * Cell.CellColumnNumber + (y - 1)] = true;
            // 隣接セルでさらに検索してリストを拡張する。
            CollectCellInGroup(boardInfo, cellGroup, nextCell, isBlack, checkList);
        }
    }

    /// <summary>
    /// Matches a cell by coordinates, not by reference.
    /// </summary>
    private static bool Found(List<CellInfo> cellGroup, CellInfo cell)
    {
        foreach (var groupCell in cellGroup)
        {
            if (groupCell.x == cell.x && groupCell.y == cell.y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the index of the first group holding a cell with the same coordinates, or -1 if
    /// there is none.
    /// </summary>
    private static int Found(List<List<CellInfo>> cellGroups, CellInfo cell)
    {
        for (var i = 0; i < cellGroups.Count; i++)
        {
            var cellGroup = cellGroups[i];
            foreach (var groupCell in cellGroup)
            {
                if (groupCell.x == cell.x && groupCell.y == cell.y)
                {
                    return i;
                }
            }
        }
        return -1;
    }
}
