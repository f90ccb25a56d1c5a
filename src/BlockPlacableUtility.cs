/*
 * Decides whether a block, anchored at a cell and turned to a direction, may be placed for one
 * player. AroundCheck projects each element to board coordinates through GetCalcPosition and
 * rejects off-board or banned positions. It then scans the neighbours of each element group and
 * sorts the placement into one class. IsPlacable maps each class to a verdict, and for two of the
 * classes it simulates the placement through BoardUtility and SurroundLogic. The element list and
 * the group index lists must use the same element order, because group indexes look up projected
 * positions by their place in that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockPlacableUtility : MonoBehaviour
{
	/// <summary>
	/// Produced by AroundCheck: the first two come from the per-position scan, ExistAroundEnemyCell
	/// returns early from the group scan, and the last three are chosen only after every group is
	/// scanned.
	/// </summary>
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
	/// A block whose whole 3x3 ring is empty is refused. One with empty edge neighbours but
	/// something on a diagonal is allowed only if placing it, without filling enclosures, gives
	/// this player a positive SurroundCellNumber. One with a group fully bordered by the enemy is
	/// allowed only while fewer cells end up enemy-surrounded than the block has elements: with 4
	/// elements, a count of 4 is refused and 3 is allowed. ElseCell is accepted.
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
		if (aroundCheckResult == AroundCheckResult.All4AroundEmptyCellBut8AroundNotEmptyCell)
		{
			BoardInfo boardInfo = BoardUtility.CreateBoardInfo(cell, elements, direction, isBlack, cellInfoes, false);
			return SurroundLogic.SurroundCellNumber(boardInfo, isBlack) > 0;
		}
		if (aroundCheckResult == AroundCheckResult.ExistAroundEnemyCell)
		{
			int enemySurroundedCount = BoardUtility.CalcSurroundedCellNumber(cell, elements, direction, isBlack, cellInfoes);
			return elements.Count > enemySurroundedCount;
		}
		return true;
	}

	/// <summary>
	/// Gives one absolute position per element, in element order, offset from the anchor cell.
	/// AroundCheck indexes this list with group indexes, so the order must be kept.
	/// </summary>
	public static List<IntVector2> GetCalcPosition(CellInfo cell, List<Block.BlockElement> elements, Block.Direction direction)
	{
		List<IntVector2> positions = new List<IntVector2>();
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 position = BoardUtility.CalcPosition(cell.x, cell.y, element, direction);
			positions.Add(new IntVector2(position.x, position.y));
		}
		return positions;
	}

	private static AroundCheckResult AroundCheck(CellInfo cell, List<Block.BlockElement> elements, BlockElementGroup elementGroup, Block.Direction direction, bool isBlack, List<CellInfo> cellInfoes)
	{
		List<IntVector2> calcPosition = GetCalcPosition(cell, elements, direction);
		// For each position the off-board test runs before the ban test, so the first failing
		// element decides which of the two results comes back.
		for (int i = 0; i < calcPosition.Count; i++)
		{
			IntVector2 position = calcPosition[i];
			if (!BoardUtility.IsOnBoard(position.x, position.y))
			{
				return AroundCheckResult.OutOfBoardCell;
			}
			CellInfo positionCell = BoardUtility.GetCell(position.x, position.y, cellInfoes);
			if (positionCell.isBan)
			{
				return AroundCheckResult.ExistFlag;
			}
		}
		// enemyState is the opponent's colour; a group counts as touching the enemy only when every
		// edge neighbour of every cell in it holds that colour.
		Cell.State enemyState = (!isBlack) ? Cell.State.Black : Cell.State.White;
		bool isAll8AroundEmpty = true;
		bool isAll4AroundEmpty = true;
		// Groups are scanned in list order, and the first group fully bordered by the enemy
		// returns at once, dropping the emptiness flags gathered so far.
		for (int j = 0; j < elementGroup.indexesList.Count; j++)
		{
			List<int> groupIndexes = elementGroup.indexesList[j];
			// Reset for each group and only ever cleared, so a group whose edge neighbours are all
			// off board or part of the block also counts as enemy-bordered.
			bool isAllAroundEnemy = true;
			for (int k = 0; k < groupIndexes.Count; k++)
			{
				IntVector2 position = calcPosition[groupIndexes[k]];
				for (int dx = -1; dx <= 1; dx++)
				{
					for (int dy = -1; dy <= 1; dy++)
					{
						IntVector2 neighbour = new IntVector2(position.x + dx, position.y + dy);
						if (!BoardUtility.IsOnBoard(neighbour.x, neighbour.y))
						{
							continue;
						}
						// Cells covered by the block itself are skipped, so only the surrounding
						// ring is judged.
						if (calcPosition.Contains(neighbour))
						{
							continue;
						}
						CellInfo neighbourCell = BoardUtility.GetCell(neighbour.x, neighbour.y, cellInfoes);
						// A banned cell breaks emptiness even when its state is Empty; the same
						// holds for the edge-neighbour flag below.
						if (neighbourCell.state != Cell.State.Empty || neighbourCell.isBan)
						{
							isAll8AroundEmpty = false;
						}
						// Offsets with |dx|+|dy| below 2 are the centre and four edge neighbours;
						// the centre is always skipped above as a piece cell.
						if (Mathf.Abs(dx) + Mathf.Abs(dy) < 2)
						{
							if (neighbourCell.state != Cell.State.Empty || neighbourCell.isBan)
							{
								isAll4AroundEmpty = false;
							}
							if (neighbourCell.state != enemyState)
							{
								isAllAroundEnemy = false;
							}
						}
					}
				}
			}
			if (isAllAroundEnemy)
			{
				return AroundCheckResult.ExistAroundEnemyCell;
			}
		}
		// Both flags span all groups, so one non-empty or banned neighbour anywhere clears them.
		if (isAll8AroundEmpty)
		{
			return AroundCheckResult.All8AroundEmptyCell;
		}
		if (isAll4AroundEmpty)
		{
			return AroundCheckResult.All4AroundEmptyCellBut8AroundNotEmptyCell;
		}
		return AroundCheckResult.ElseCell;
	}
}
