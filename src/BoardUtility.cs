/*
 * Board queries and simulations over a flat CellInfo list that holds a square board. The list uses
 * 1-based x and y up to Cell.CellColumnNumber and is stored x-major. PlacableCells lists every
 * anchor and direction that BlockPlacableUtility accepts. The CreateBoardInfo overloads apply a
 * skill or a block to a BoardInfo built from the list, then may fill enclosures found by
 * SurroundLogic; IsSurrounded and CalcSurroundedCellNumber read that result back. CalcPosition
 * holds the rotation math shared by placement and size measurement, and the Exist helpers test the
 * neighbour ring of one cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardUtility
{
	public class BoardNumberInfo
	{
		public int blackCell;

		public int whiteCell;

		public int blackFlag;

		public int whiteFlag;
	}

	/// <summary>
	/// Counts coloured cells per side and, among those, banned ones. Banned cells in the Empty
	/// state are counted nowhere.
	/// </summary>
	public static BoardNumberInfo GetBoardInfo(List<CellInfo> cellInfoes)
	{
		BoardNumberInfo boardNumberInfo = new BoardNumberInfo();
		foreach (CellInfo cellInfo in cellInfoes)
		{
			if (cellInfo.state == Cell.State.Black)
			{
				boardNumberInfo.blackCell++;
				if (cellInfo.isBan)
				{
					boardNumberInfo.blackFlag++;
				}
			}
			else if (cellInfo.state == Cell.State.White)
			{
				boardNumberInfo.whiteCell++;
				if (cellInfo.isBan)
				{
					boardNumberInfo.whiteFlag++;
				}
			}
		}
		return boardNumberInfo;
	}

	/// <summary>
	/// Tries all four directions by casting 0..3 to Block.Direction. Anchors are limited to the box
	/// of occupied or banned cells widened by the rotated block size: with occupied x from 4 to 6
	/// and width 3, anchors with x from 1 to 9 are tried. With no occupied or banned cell the box
	/// keeps its ±100 start, every cell is out of reach, and the list comes back empty.
	/// </summary>
	public static List<PlaceInfo> PlacableCells(bool isBlack, List<Block.BlockElement> elements, BlockElementGroup elementGroup, List<CellInfo> cellInfoes, int boxIndex)
	{
		List<PlaceInfo> placeInfoes = new List<PlaceInfo>();
		CellBound occupiedBound = CellBound.Create(cellInfoes);
		for (int i = 0; i < 4; i++)
		{
			IntVector2 blockSize = BlockSizeUtility.BlockSize(elements, (Block.Direction)i);
			CellBound reachBound = CellBound.AddBlockSize(blockSize, occupiedBound);
			foreach (CellInfo cellInfo in cellInfoes)
			{
				bool isOutOfReach = false;
				if (cellInfo.x < reachBound.minX)
				{
					isOutOfReach = true;
				}
				if (cellInfo.y < reachBound.minY)
				{
					isOutOfReach = true;
				}
				if (cellInfo.x > reachBound.maxX)
				{
					isOutOfReach = true;
				}
				if (cellInfo.y > reachBound.maxY)
				{
					isOutOfReach = true;
				}
				// IsPlacable gets a fresh CellInfo carrying only coordinates and state, while the
				// PlaceInfo keeps the original cell. boxIndex is stamped onto every result.
				CellInfo cell = new CellInfo(cellInfo.x, cellInfo.y, cellInfo.state);
				if (!isOutOfReach && BlockPlacableUtility.IsPlacable(cell, elements, elementGroup, (Block.Direction)i, isBlack, cellInfoes))
				{
					PlaceInfo placeInfo = new PlaceInfo(cellInfo, (Block.Direction)i);
					placeInfo.boxIndex = boxIndex;
					placeInfoes.Add(placeInfo);
				}
			}
		}
		return placeInfoes;
	}

	/// <summary>
	/// The index is (x - 1) * CellColumnNumber + (y - 1), so (2, 3) maps to CellColumnNumber + 2.
	/// Nothing is bounds-checked: callers must check IsOnBoard first, and the list must hold the
	/// full board in this order.
	/// </summary>
	public static CellInfo GetCell(int x, int y, List<CellInfo> cellInfoes)
	{
		return cellInfoes[(x - 1) * Cell.CellColumnNumber + (y - 1)];
	}

	/// <summary>
	/// Same indexing over a list of Cell objects.
	/// </summary>
	public static Cell GetCell(int x, int y, List<Cell> cells)
	{
		return cells[(x - 1) * Cell.CellColumnNumber + (y - 1)];
	}

	/// <summary>
	/// Both axes are bounded by CellColumnNumber, so the board is treated as square with
	/// coordinates 1 to N.
	/// </summary>
	public static bool IsOnBoard(int x, int y)
	{
		if (x <= 0 || x > Cell.CellColumnNumber)
		{
			return false;
		}
		if (y <= 0 || y > Cell.CellColumnNumber)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Wraps a single target cell into a one-point SkillInfo for the overload below.
	/// </summary>
	public static BoardInfo CreateBoardInfo(SkillType.Type skillType, CellInfo target, bool isBlack, List<CellInfo> cellInfoes, bool surround)
	{
		SkillInfo skillInfo = new SkillInfo();
		skillInfo.type = skillType;
		List<IntVector2> points = new List<IntVector2>();
		points.Add(target.ToIntVector2());
		skillInfo.points = points;
		return CreateBoardInfo(skillInfo, isBlack, cellInfoes, surround);
	}

	/// <summary>
	/// Only points[0] is used, as the anchor from which DragDropSkillUtility picks the affected
	/// cells. Fire clears the ban and keeps the colour, Flag sets the ban, Paint applies the
	/// player's colour and keeps the ban, and Clean empties the cell while keeping the ban read
	/// from target. Other groups change nothing. The player's enclosures are filled before the
	/// opponent's are searched, so with both flags set, the second search sees the first fills.
	/// </summary>
	public static BoardInfo CreateBoardInfo(SkillInfo skillInfo, bool isBlack, List<CellInfo> cellInfoes, bool surround, bool surrounded = false)
	{
		BoardInfo boardInfo = new BoardInfo(cellInfoes);
		IntVector2 anchor = skillInfo.points[0];
		CellInfo cell = GetCell(anchor.x, anchor.y, cellInfoes);
		List<CellInfo> targetCells = DragDropSkillUtility.GetCellInfoes(skillInfo.type, cell, cellInfoes);
		SkillType.Group group = SkillType.SkillGroup(skillInfo.type);
		foreach (CellInfo target in targetCells)
		{
			CellInfo oldCell = boardInfo.GetCell(target.x, target.y);
			if (group == SkillType.Group.Fire)
			{
				boardInfo.SetCell(target.x, target.y, oldCell.state, false);
			}
			else if (group == SkillType.Group.Flag)
			{
				boardInfo.SetCell(target.x, target.y, oldCell.state, true);
			}
			else if (group == SkillType.Group.Paint)
			{
				boardInfo.SetCell(target.x, target.y, (!isBlack) ? Cell.State.White : Cell.State.Black, oldCell.isBan);
			}
			else if (group == SkillType.Group.Clean)
			{
				boardInfo.SetCell(target.x, target.y, Cell.State.Empty, target.isBan);
			}
		}
		if (surround)
		{
			List<List<CellInfo>> enclosures = SurroundLogic.CalcSurround(boardInfo.cells, isBlack);
			foreach (List<CellInfo> enclosure in enclosures)
			{
				foreach (CellInfo enclosedCell in enclosure)
				{
					if (isBlack)
					{
						boardInfo.SetCell(enclosedCell.x, enclosedCell.y, Cell.State.Black);
					}
					else
					{
						boardInfo.SetCell(enclosedCell.x, enclosedCell.y, Cell.State.White);
					}
				}
			}
		}
		if (surrounded)
		{
			List<List<CellInfo>> opponentEnclosures = SurroundLogic.CalcSurround(boardInfo.cells, !isBlack);
			foreach (List<CellInfo> opponentEnclosure in opponentEnclosures)
			{
				foreach (CellInfo enclosedCell in opponentEnclosure)
				{
					if (isBlack)
					{
						boardInfo.SetCell(enclosedCell.x, enclosedCell.y, Cell.State.White);
					}
					else
					{
						boardInfo.SetCell(enclosedCell.x, enclosedCell.y, Cell.State.Black);
					}
				}
			}
		}
		return boardInfo;
	}

	/// <summary>
	/// Colours each element's cell for the player and bans it when the element carries a ban;
	/// otherwise the cell keeps its existing ban. Positions are not checked against the board here,
	/// so callers must first make sure every element lands on it. The two enclosure passes work as
	/// in the skill overload.
	/// </summary>
	public static BoardInfo CreateBoardInfo(CellInfo cell, List<Block.BlockElement> elements, Block.Direction direction, bool isBlack, List<CellInfo> cellInfoes, bool surround, bool isSurrounded = false)
	{
		BoardInfo boardInfo = new BoardInfo(cellInfoes);
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 position = CalcPosition(cell.x, cell.y, element, direction);
			CellInfo oldCell = boardInfo.GetCell(position.x, position.y);
			if (isBlack)
			{
				boardInfo.SetCell(position.x, position.y, Cell.State.Black, (!element.isBan) ? oldCell.isBan : true);
			}
			else
			{
				boardInfo.SetCell(position.x, position.y, Cell.State.White, (!element.isBan) ? oldCell.isBan : true);
			}
		}
		if (surround)
		{
			List<List<CellInfo>> enclosures = SurroundLogic.CalcSurround(boardInfo.cells, isBlack);
			foreach (List<CellInfo> enclosure in enclosures)
			{
				foreach (CellInfo enclosedCell in enclosure)
				{
					if (isBlack)
					{
						boardInfo.SetCell(enclosedCell.x, enclosedCell.y, Cell.State.Black);
					}
					else
					{
						boardInfo.SetCell(enclosedCell.x, enclosedCell.y, Cell.State.White);
					}
				}
			}
		}
		if (isSurrounded)
		{
			List<List<CellInfo>> opponentEnclosures = SurroundLogic.CalcSurround(boardInfo.cells, !isBlack);
			foreach (List<CellInfo> opponentEnclosure in opponentEnclosures)
			{
				foreach (CellInfo enclosedCell in opponentEnclosure)
				{
					if (isBlack)
					{
						boardInfo.SetCell(enclosedCell.x, enclosedCell.y, Cell.State.White);
					}
					else
					{
						boardInfo.SetCell(enclosedCell.x, enclosedCell.y, Cell.State.Black);
					}
				}
			}
		}
		return boardInfo;
	}

	/// <summary>
	/// Returns true as soon as SurroundLogic reports at least one enclosure for the given side.
	/// </summary>
	public static bool IsSurrounded(bool isBlack, List<CellInfo> cellInfoes)
	{
		List<List<CellInfo>> enclosures = SurroundLogic.CalcSurround(cellInfoes, isBlack);
		foreach (List<CellInfo> enclosure in enclosures)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false if any element lands off board. Otherwise it simulates the placement with the
	/// player's enclosures filled and asks whether the opponent then has any enclosure.
	/// </summary>
	public static bool IsSurrounded(CellInfo cell, List<Block.BlockElement> elements, Block.Direction direction, bool isBlack, List<CellInfo> cellInfoes)
	{
		List<IntVector2> positions = new List<IntVector2>();
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 position = CalcPosition(cell.x, cell.y, element, direction);
			int x = position.x;
			int y = position.y;
			positions.Add(new IntVector2(x, y));
			if (!IsOnBoard(x, y))
			{
				return false;
			}
		}
		BoardInfo boardInfo = CreateBoardInfo(cell, elements, direction, isBlack, cellInfoes, true);
		return IsSurrounded(!isBlack, boardInfo.cells);
	}

	/// <summary>
	/// Returns 0 when any element lands off board. Otherwise it places the block, fills the
	/// player's enclosures, and counts the opponent's surrounded cells; IsPlacable compares this
	/// count with the element count.
	/// </summary>
	public static int CalcSurroundedCellNumber(CellInfo cell, List<Block.BlockElement> elements, Block.Direction direction, bool isBlack, List<CellInfo> cellInfoes)
	{
		List<IntVector2> positions = new List<IntVector2>();
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 position = CalcPosition(cell.x, cell.y, element, direction);
			int x = position.x;
			int y = position.y;
			positions.Add(new IntVector2(x, y));
			if (!IsOnBoard(x, y))
			{
				return 0;
			}
		}
		BoardInfo boardInfo = CreateBoardInfo(cell, elements, direction, isBlack, cellInfoes, true);
		return SurroundLogic.SurroundCellNumber(boardInfo, !isBlack);
	}

	/// <summary>
	/// Rotates the element offset and adds it to the base. Agree90 maps (ex, ey) to (ey, -ex),
	/// Agree180 to (-ex, -ey), and any other direction to (-ey, ex). So element (1, 0) is offset by
	/// (1, 0), (0, -1), (-1, 0) and (0, 1) for Agree0, Agree90, Agree180 and the default case.
	/// </summary>
	public static IntVector2 CalcPosition(int baseX, int baseY, Block.BlockElement element, Block.Direction direction)
	{
		int x = baseX;
		int y = baseY;
		switch (direction)
		{
		case Block.Direction.Agree0:
			x += element.x;
			y += element.y;
			break;
		case Block.Direction.Agree90:
			x += element.y;
			y -= element.x;
			break;
		case Block.Direction.Agree180:
			x -= element.x;
			y -= element.y;
			break;
		default:
			x -= element.y;
			y += element.x;
			break;
		}
		return new IntVector2(x, y);
	}

	/// <summary>
	/// Same rotation applied from the origin, used by BlockSizeUtility.BlockSize. It must match the
	/// overload above, or reach boxes will not fit the real placements.
	/// </summary>
	public static IntVector2 CalcPosition(Block.BlockElement element, Block.Direction direction)
	{
		int x = 0;
		int y = 0;
		switch (direction)
		{
		case Block.Direction.Agree0:
			x += element.x;
			y += element.y;
			break;
		case Block.Direction.Agree90:
			x += element.y;
			y -= element.x;
			break;
		case Block.Direction.Agree180:
			x -= element.x;
			y -= element.y;
			break;
		default:
			x -= element.y;
			y += element.x;
			break;
		}
		return new IntVector2(x, y);
	}

	/// <summary>
	/// Checks the four diagonal neighbours, with dx and dy each 1 or -1. Off-board corners are
	/// skipped, so a board corner has only one diagonal to check.
	/// </summary>
	public static bool Exist4CornerWhiteOrBlack(int x, int y, List<CellInfo> cellInfoes)
	{
		for (int i = 0; i < 2; i++)
		{
			int dx = ((i != 0) ? (-1) : 1);
			for (int j = 0; j < 2; j++)
			{
				int dy = ((j != 0) ? (-1) : 1);
				int cornerX = x + dx;
				int cornerY = y + dy;
				if (cornerX < 1 || cornerX > Cell.CellColumnNumber)
				{
					continue;
				}
				if (cornerY < 1 || cornerY > Cell.CellColumnNumber)
				{
					continue;
				}
				CellInfo cell = GetCell(cornerX, cornerY, cellInfoes);
				if (cell.state == Cell.State.Black || cell.state == Cell.State.White)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool ExistAroundWhiteOrBlackOrEmptyFlag(int x, int y, List<CellInfo> cellInfoes)
	{
		for (int i = 0; i < 4; i++)
		{
			// For i = 0..3 the offsets are (0, -1), (-1, 0), (0, 1), (1, 0): odd i moves x by i -
			// 2, even i moves y by i - 1.
			int neighbourX = x + ((i % 2 != 1) ? 0 : (i - 2));
			int neighbourY = y + ((i % 2 != 0) ? 0 : (i - 1));
			if (neighbourX < 1 || neighbourX > Cell.CellColumnNumber)
			{
				continue;
			}
			if (neighbourY < 1 || neighbourY > Cell.CellColumnNumber)
			{
				continue;
			}
			CellInfo cell = GetCell(neighbourX, neighbourY, cellInfoes);
			if (cell.state == Cell.State.Black || cell.state == Cell.State.White)
			{
				return true;
			}
			// Any banned edge neighbour counts, whatever its state.
			if (cell.isBan)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same edge scan without the ban test.
	/// </summary>
	public static bool ExistAroundWhiteOrBlack(int x, int y, List<CellInfo> cellInfoes)
	{
		for (int i = 0; i < 4; i++)
		{
			int neighbourX = x + ((i % 2 != 1) ? 0 : (i - 2));
			int neighbourY = y + ((i % 2 != 0) ? 0 : (i - 1));
			if (neighbourX < 1 || neighbourX > Cell.CellColumnNumber)
			{
				continue;
			}
			if (neighbourY < 1 || neighbourY > Cell.CellColumnNumber)
			{
				continue;
			}
			CellInfo cell = GetCell(neighbourX, neighbourY, cellInfoes);
			if (cell.state == Cell.State.Black || cell.state == Cell.State.White)
			{
				return true;
			}
		}
		return false;
	}
}
