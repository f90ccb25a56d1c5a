using System.Collections.Generic;
using UnityEngine;

public class BlockPlacableUtility : MonoBehaviour
{
	public enum AroundCheckResult
	{
		OutOfBoardCell, 
		ExistFlag, 
		ExistAroundEnemyCell, 
		All8AroundEmptyCell, 
		All4AroundEmptyCellBut8AroundNotEmptyCell, 
		ElseCell
	}

	/// <summary>
	/// A placement is refused when any piece cell is off the board or flagged, or when every
	/// neighbour within eight directions is empty; a placement touching only diagonally must
	/// enclose something.
	/// </summary>
	public static bool IsPlacable(CellInfo cell, List<Block.BlockElement> elements, BlockElementGroup elementGroup, Block.Direction direction, bool isBlack, List<CellInfo> cellInfoes)
	{
		AroundCheckResult aroundCheckResult = AroundCheck(cell, elements, elementGroup, direction, isBlack, cellInfoes);
		if (aroundCheckResult == AroundCheckResult.OutOfBoardCell)
		{
			return false;
		}
		if (aroundCheckResult == AroundCheckResult.ExistFlag)
		{
			return false;
		}
		if (aroundCheckResult == AroundCheckResult.All8AroundEmptyCell)
		{
			return false;
		}
		// Edges are all empty but a diagonal is occupied, so the move counts only if it encloses
		// at least one cell.
		if (aroundCheckResult == AroundCheckResult.All4AroundEmptyCellBut8AroundNotEmptyCell)
		{
			BoardInfo boardInfo = BoardUtility.CreateBoardInfo(cell, elements, direction, isBlack, cellInfoes, false);
			int num = SurroundLogic.SurroundCellNumber(boardInfo, isBlack);
			return num > 0;
		}
		// A group resting on enemy cells is allowed only while the cells the enemy then encloses
		// are fewer than the piece's own cells.
		if (aroundCheckResult == AroundCheckResult.ExistAroundEnemyCell)
		{
			int num2 = BoardUtility.CalcSurroundedCellNumber(cell, elements, direction, isBlack, cellInfoes);
			return elements.Count > num2;
		}
		return true;
	}

	public static List<IntVector2> GetCalcPosition(CellInfo cell, List<Block.BlockElement> elements, Block.Direction direction)
	{
		List<IntVector2> list = new List<IntVector2>();
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 intVector = BoardUtility.CalcPosition(cell.x, cell.y, element, direction);
			int item = intVector.x;
			int item2 = intVector.y;
			list.Add(new IntVector2(item, item2));
		}
		return list;
	}

	/// <summary>
	/// Order matters: out-of-board and flag checks run first, so the neighbour scan may index
	/// cellInfoes without bounds trouble for piece cells.
	/// </summary>
	private static AroundCheckResult AroundCheck(CellInfo cell, List<Block.BlockElement> elements, BlockElementGroup elementGroup, Block.Direction direction, bool isBlack, List<CellInfo> cellInfoes)
	{
		List<IntVector2> calcPosition = GetCalcPosition(cell, elements, direction);
		for (int i = 0; i < calcPosition.Count; i++)
		{
			IntVector2 intVector = calcPosition[i];
			if (!BoardUtility.IsOnBoard(intVector.x, intVector.y))
			{
				return AroundCheckResult.OutOfBoardCell;
			}
			CellInfo cell2 = BoardUtility.GetCell(intVector.x, intVector.y, cellInfoes);
			if (cell2.isBan)
			{
				return AroundCheckResult.ExistFlag;
			}
		}
		// state is the opponent's colour; a group counts as touching the enemy only when every
		// edge neighbour of every cell in it holds that colour.
		Cell.State state = (!isBlack) ? Cell.State.Black : Cell.State.White;
		bool flag = true;
		bool flag2 = true;
		for (int j = 0; j < elementGroup.indexesList.Count; j++)
		{
			List<int> list = elementGroup.indexesList[j];
			bool flag3 = true;
			for (int k = 0; k < list.Count; k++)
			{
				IntVector2 intVector2 = calcPosition[list[k]];
				for (int l = -1; l <= 1; l++)
				{
					for (int m = -1; m <= 1; m++)
					{
						IntVector2 intVector3 = new IntVector2(intVector2.x + l, intVector2.y + m);
						if (!BoardUtility.IsOnBoard(intVector3.x, intVector3.y))
						{
							continue;
						}
						// Cells of the piece itself are skipped, so its own shape never blocks the
						// emptiness tests.
						if (calcPosition.Contains(intVector3))
						{
							continue;
						}
						CellInfo cell3 = BoardUtility.GetCell(intVector3.x, intVector3.y, cellInfoes);
						if (cell3.state != Cell.State.Empty || cell3.isBan)
						{
							flag = false;
						}
						// Offsets with |l|+|m| below 2 are the centre and four edge neighbours;
						// the centre is always skipped above as a piece cell.
						if (Mathf.Abs(l) + Mathf.Abs(m) < 2)
						{
							if (cell3.state != Cell.State.Empty || cell3.isBan)
							{
								flag2 = false;
							}
							if (cell3.state != state)
							{
								flag3 = false;
							}
						}
					}
				}
			}
			if (flag3)
			{
				return AroundCheckResult.ExistAroundEnemyCell;
			}
		}
		if (flag)
		{
			return AroundCheckResult.All8AroundEmptyCell;
		}
		if (flag2)
		{
			return AroundCheckResult.All4AroundEmptyCellBut8AroundNotEmptyCell;
		}
		return AroundCheckResult.ElseCell;
	}
}
