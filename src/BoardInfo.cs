/*
 * Holds a detached copy of the board as a flat list of CellInfo and answers counts and coordinate
 * lookups on it. Both constructors build new CellInfo objects, so edits here do not touch the
 * source cells. GetCell's index formula assumes the source list was filled column by column, as
 * DDCellCreator.Create produces it.
 */
using System.Collections.Generic;

public class BoardInfo
{
    public List<CellInfo> cells = new List<CellInfo>();

    /// <summary>
    /// Only position and state are copied from each Cell, so isBan, isPlacable and isReserveBan all
    /// start false.
    /// </summary>
    public BoardInfo(List<Cell> originalCells)
    {
        foreach (var cell in originalCells)
        {
            var newCell = new CellInfo(cell.cellInfo.x, cell.cellInfo.y, cell.cellInfo.state);
            cells.Add(newCell);
        }
    }

    /// <summary>
    /// This constructor also carries isBan and isPlacable, but not isReserveBan.
    /// </summary>
    public BoardInfo(List<CellInfo> originalCells)
    {
        foreach (var cell in originalCells)
        {
            var newCell = new CellInfo(cell.x, cell.y, cell.state);
            newCell.isBan = cell.isBan;
            newCell.isPlacable = cell.isPlacable;
            cells.Add(newCell);
        }
    }

    public int BlackCellCount()
    {
        int count = 0;
        foreach (var cell in cells)
        {
            if (cell.state == Cell.State.Black)
            {
                count++;
            }
        }
        return count;
    }

    public int WhiteCellCount()
    {
        int count = 0;
        foreach (var cell in cells)
        {
            if (cell.state == Cell.State.White)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Counts cells that are both Black and banned. Banned empty cells count in neither this method
    /// nor WhiteFlagCount.
    /// </summary>
    public int BlackFlagCount()
    {
        int count = 0;
        foreach (var cell in cells)
        {
            if (cell.state == Cell.State.Black)
            {
                if (cell.isBan)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public int WhiteFlagCount()
    {
        int count = 0;
        foreach (var cell in cells)
        {
            if (cell.state == Cell.State.White)
            {
                if (cell.isBan)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Maps 1-based coordinates to (x-1)*16 + (y-1), e.g. (2,3) gives index 18. Both x and y must
    /// be within 1..16 for the index to land on the intended cell.
    /// </summary>
    public CellInfo GetCell(int x, int y)
    {
        return cells[(x - 1) * Cell.CellColumnNumber + (y - 1)];
    }

    /// <summary>
    /// Edits the copied cell in place and leaves its ban flag as it was.
    /// </summary>
    public void SetCell(int x, int y, Cell.State state)
    {
        var cell = GetCell(x, y);
        cell.state = state;
    }

    public void SetCell(int x, int y, Cell.State state, bool isBan)
    {
        var cell = GetCell(x, y);
        cell.state = state;
        cell.isBan = isBan;
    }
}
