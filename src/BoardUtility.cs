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
	/// Tries all four directions and every board cell, skipping anchors farther than the rotated
	/// piece size from the occupied area.
	/// </summary>
	public static List<PlaceInfo> PlacableCells(bool isBlack, List<Block.BlockElement> elements, BlockElementGroup elementGroup, List<CellInfo> cellInfoes, int boxIndex)
	{
		List<PlaceInfo> list = new List<PlaceInfo>();
		CellBound cellBound = CellBound.Create(cellInfoes);
		for (int i = 0; i < 4; i++)
		{
			IntVector2 blockSize = BlockSizeUtility.BlockSize(elements, (Block.Direction)i);
			CellBound cellBound2 = CellBound.AddBlockSize(blockSize, cellBound);
			foreach (CellInfo cellInfo in cellInfoes)
			{
				bool flag = false;
				if (cellInfo.x < cellBound2.minX)
				{
					flag = true;
				}
				if (cellInfo.y < cellBound2.minY)
				{
					flag = true;
				}
				if (cellInfo.x > cellBound2.maxX)
				{
					flag = true;
				}
				if (cellInfo.y > cellBound2.maxY)
				{
					flag = true;
				}
				// A copy is passed so the anchor cell in cellInfoes is not shared with the
				// placement check.
				CellInfo cell = new CellInfo(cellInfo.x, cellInfo.y, cellInfo.state);
				if (!flag && BlockPlacableUtility.IsPlacable(cell, elements, elementGroup, (Block.Direction)i, isBlack, cellInfoes))
				{
					PlaceInfo placeInfo = new PlaceInfo(cellInfo, (Block.Direction)i);
					placeInfo.boxIndex = boxIndex;
					list.Add(placeInfo);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Board is stored column-major with 1-based coordinates: (1,1) is index 0, (2,1) is index 16.
	/// </summary>
	public static CellInfo GetCell(int x, int y, List<CellInfo> cellInfoes)
	{
		return cellInfoes[(x - 1) * 16 + (y - 1)];
	}

	public static Cell GetCell(int x, int y, List<Cell> cells)
	{
		return cells[(x - 1) * 16 + (y - 1)];
	}

	/// <summary>
	/// Valid coordinates are 1 to 16 inclusive on both axes.
	/// </summary>
	public static bool IsOnBoard(int x, int y)
	{
		if (x <= 0 || x > 16)
		{
			return false;
		}
		if (y <= 0 || y > 16)
		{
			return false;
		}
		return true;
	}

	public static BoardInfo CreateBoardInfo(SkillType.Type skillType, CellInfo target, bool isBlack, List<CellInfo> cellInfoes, bool surround)
	{
		SkillInfo skillInfo = new SkillInfo();
		skillInfo.type = skillType;
		List<IntVector2> list = new List<IntVector2>();
		list.Add(target.ToIntVector2());
		skillInfo.points = list;
		return CreateBoardInfo(skillInfo, isBlack, cellInfoes, surround);
	}

	/// <summary>
	/// Only the first point of skillInfo is used as the skill's anchor.
	/// </summary>
	public static BoardInfo CreateBoardInfo(SkillInfo skillInfo, bool isBlack, List<CellInfo> cellInfoes, bool surround, bool surrounded = false)
	{
		BoardInfo boardInfo = new BoardInfo(cellInfoes);
		IntVector2 intVector = skillInfo.points[0];
		CellInfo cell = GetCell(intVector.x, intVector.y, cellInfoes);
		List<CellInfo> cellInfoes2 = DragDropSkillUtility.GetCellInfoes(skillInfo.type, cell, cellInfoes);
		SkillType.Group group = SkillType.SkillGroup(skillInfo.type);
		foreach (CellInfo item in cellInfoes2)
		{
			CellInfo cell2 = boardInfo.GetCell(item.x, item.y);
			if (group == SkillType.Group.Fire)
			{
				boardInfo.SetCell(item.x, item.y, cell2.state, false);
			}
			else if (group == SkillType.Group.Flag)
			{
				boardInfo.SetCell(item.x, item.y, cell2.state, true);
			}
			else if (group == SkillType.Group.Paint)
			{
				// Paint keeps each cell's flag but gives it the caster's colour.
				boardInfo.SetCell(item.x, item.y, (!isBlack) ? Cell.State.White : Cell.State.Black, cell2.isBan);
			}
			else if (group == SkillType.Group.Clean)
			{
				boardInfo.SetCell(item.x, item.y, Cell.State.Empty, item.isBan);
			}
		}
		// Enclosures by the caster are filled first, so the later opponent pass sees the board
		// after that capture.
		if (surround)
		{
			List<List<CellInfo>> list = SurroundLogic.CalcSurround(boardInfo.cells, isBlack);
			foreach (List<CellInfo> item2 in list)
			{
				foreach (CellInfo item3 in item2)
				{
					if (isBlack)
					{
						boardInfo.SetCell(item3.x, item3.y, Cell.State.Black);
					}
					else
					{
						boardInfo.SetCell(item3.x, item3.y, Cell.State.White);
					}
				}
			}
		}
		if (surrounded)
		{
			List<List<CellInfo>> list2 = SurroundLogic.CalcSurround(boardInfo.cells, !isBlack);
			foreach (List<CellInfo> item4 in list2)
			{
				foreach (CellInfo item5 in item4)
				{
					if (isBlack)
					{
						boardInfo.SetCell(item5.x, item5.y, Cell.State.White);
					}
					else
					{
						boardInfo.SetCell(item5.x, item5.y, Cell.State.Black);
					}
				}
			}
		}
		return boardInfo;
	}

	/// <summary>
	/// Caller must ensure all positions are on the board; GetCell is not bounds checked here. A
	/// flagged element marks its cell flagged, otherwise the old flag is kept.
	/// </summary>
	public static BoardInfo CreateBoardInfo(CellInfo cell, List<Block.BlockElement> elements, Block.Direction direction, bool isBlack, List<CellInfo> cellInfoes, bool surround, bool isSurrounded = false)
	{
		BoardInfo boardInfo = new BoardInfo(cellInfoes);
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 intVector = CalcPosition(cell.x, cell.y, element, direction);
			CellInfo cell2 = boardInfo.GetCell(intVector.x, intVector.y);
			if (isBlack)
			{
				boardInfo.SetCell(intVector.x, intVector.y, Cell.State.Black, (!element.isBan) ? cell2.isBan : true);
			}
			else
			{
				boardInfo.SetCell(intVector.x, intVector.y, Cell.State.White, (!element.isBan) ? cell2.isBan : true);
			}
		}
		if (surround)
		{
			List<List<CellInfo>> list = SurroundLogic.CalcSurround(boardInfo.cells, isBlack);
			foreach (List<CellInfo> item in list)
			{
				foreach (CellInfo item2 in item)
				{
					if (isBlack)
					{
						boardInfo.SetCell(item2.x, item2.y, Cell.State.Black);
					}
					else
					{
						boardInfo.SetCell(item2.x, item2.y, Cell.State.White);
					}
				}
			}
		}
		if (isSurrounded)
		{
			List<List<CellInfo>> list2 = SurroundLogic.CalcSurround(boardInfo.cells, !isBlack);
			foreach (List<CellInfo> item3 in list2)
			{
				foreach (CellInfo item4 in item3)
				{
					if (isBlack)
					{
						boardInfo.SetCell(item4.x, item4.y, Cell.State.White);
					}
					else
					{
						boardInfo.SetCell(item4.x, item4.y, Cell.State.Black);
					}
				}
			}
		}
		return boardInfo;
	}

	/// <summary>
	/// True as soon as CalcSurround yields any group, including an empty one.
	/// </summary>
	public static bool IsSurrounded(bool isBlack, List<CellInfo> cellInfoes)
	{
		List<List<CellInfo>> list = SurroundLogic.CalcSurround(cellInfoes, isBlack);
		foreach (List<CellInfo> item in list)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false rather than throwing when any piece cell would fall off the board.
	/// </summary>
	public static bool IsSurrounded(CellInfo cell, List<Block.BlockElement> elements, Block.Direction direction, bool isBlack, List<CellInfo> cellInfoes)
	{
		List<IntVector2> list = new List<IntVector2>();
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 intVector = CalcPosition(cell.x, cell.y, element, direction);
			int num = intVector.x;
			int num2 = intVector.y;
			list.Add(new IntVector2(num, num2));
			if (!IsOnBoard(num, num2))
			{
				return false;
			}
		}
		BoardInfo boardInfo = CreateBoardInfo(cell, elements, direction, isBlack, cellInfoes, true);
		// Checks whether the opponent now encloses anything after the piece and its captures are
		// applied.
		return IsSurrounded(!isBlack, boardInfo.cells);
	}

	/// <summary>
	/// Returns 0 for an off-board placement so callers treat it as enclosing nothing.
	/// </summary>
	public static int CalcSurroundedCellNumber(CellInfo cell, List<Block.BlockElement> elements, Block.Direction direction, bool isBlack, List<CellInfo> cellInfoes)
	{
		List<IntVector2> list = new List<IntVector2>();
		foreach (Block.BlockElement element in elements)
		{
			IntVector2 intVector = CalcPosition(cell.x, cell.y, element, direction);
			int num = intVector.x;
			int num2 = intVector.y;
			list.Add(new IntVector2(num, num2));
			if (!IsOnBoard(num, num2))
			{
				return 0;
			}
		}
		BoardInfo boardInfo = CreateBoardInfo(cell, elements, direction, isBlack, cellInfoes, true);
		int result = SurroundLogic.SurroundCellNumber(boardInfo, !isBlack);
		return result;
	}

	/// <summary>
	/// Rotates the element offset about the anchor: for element (1,0), Agree90 gives (0,-1),
	/// Agree180 (-1,0), any other direction (0,1).
	/// </summary>
	public static IntVector2 CalcPosition(int baseX, int baseY, Block.BlockElement element, Block.Direction direction)
	{
		int num = baseX;
		int num2 = baseY;
		switch (direction)
		{
		case Block.Direction.Agree0:
			num += element.x;
			num2 += element.y;
			break;
		case Block.Direction.Agree90:
			num += element.y;
			num2 -= element.x;
			break;
		case Block.Direction.Agree180:
			num -= element.x;
			num2 -= element.y;
			break;
		default:
			num -= element.y;
			num2 += element.x;
			break;
		}
		return new IntVector2(num, num2);
	}

	public static IntVector2 CalcPosition(Block.BlockElement element, Block.Direction direction)
	{
		int num = 0;
		int num2 = 0;
		switch (direction)
		{
		case Block.Direction.Agree0:
			num += element.x;
			num2 += element.y;
			break;
		case Block.Direction.Agree90:
			num += element.y;
			num2 -= element.x;
			break;
		case Block.Direction.Agree180:
			num -= element.x;
			num2 -= element.y;
			break;
		default:
			num -= element.y;
			num2 += element.x;
			break;
		}
		return new IntVector2(num, num2);
	}

	/// <summary>
	/// Looks only at the four diagonal neighbours; off-board ones are ignored.
	/// </summary>
	public static bool Exist4CornerWhiteOrBlack(int x, int y, List<CellInfo> cellInfoes)
	{
		for (int i = 0; i < 2; i++)
		{
			int num = ((i != 0) ? (-1) : 1);
			for (int j = 0; j < 2; j++)
			{
				int num2 = ((j != 0) ? (-1) : 1);
				int num3 = x + num;
				int num4 = y + num2;
				if (num3 < 1 || num3 > 16)
				{
					continue;
				}
				if (num4 < 1 || num4 > 16)
				{
					continue;
				}
				CellInfo cell = GetCell(num3, num4, cellInfoes);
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
			// i of 0..3 gives offsets (0,-1), (-1,0), (0,1), (1,0): the four edge neighbours.
			int num = x + ((i % 2 != 1) ? 0 : (i - 2));
			int num2 = y + ((i % 2 != 0) ? 0 : (i - 1));
			if (num < 1 || num > 16)
			{
				continue;
			}
			if (num2 < 1 || num2 > 16)
			{
				continue;
			}
			CellInfo cell = GetCell(num, num2, cellInfoes);
			if (cell.state == Cell.State.Black || cell.state == Cell.State.White)
			{
				return true;
			}
			if (cell.isBan)
			{
				return true;
			}
		}
		return false;
	}

	public static bool ExistAroundWhiteOrBlack(int x, int y, List<CellInfo> cellInfoes)
	{
		for (int i = 0; i < 4; i++)
		{
			int num = x + ((i % 2 != 1) ? 0 : (i - 2));
			int num2 = y + ((i % 2 != 0) ? 0 : (i - 1));
			if (num < 1 || num > 16)
			{
				continue;
			}
			if (num2 < 1 || num2 > 16)
			{
				continue;
			}
			CellInfo cell = GetCell(num, num2, cellInfoes);
			if (cell.state == Cell.State.Black || cell.state == Cell.State.White)
			{
				return true;
			}
		}
		return false;
	}
}
