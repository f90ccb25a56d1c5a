/*
 * Plain data for one board square: its 1-based position, owner state, and the placeable, ban and
 * ban-reservation flags, plus copy helpers. The list Clone returns a new list of independent
 * copies in the same order, each carrying every field.
 */
using System.Collections.Generic;
using UnityEngine;

public class CellInfo
{
	public int x; // 左から 1 ~ 
	public int y; // 上から 1 ~ 
	public Cell.State state;
	public bool isPlacable;
	public bool isBan; // 設置禁止
	public bool isReserveBan = false; // 禁止予約

	public CellInfo(int cx, int cy, Cell.State cState)
	{
		x = cx;
		y = cy;
		state = cState;
	}

	public CellInfo()
	{

	}

	public IntVector2 ToIntVector2()
	{
		return new IntVector2(x, y);
	}

	public CellInfo Clone()
	{
		CellInfo cellInfo = new CellInfo();
		cellInfo.x = x;
		cellInfo.y = y;
		cellInfo.state = state;
		cellInfo.isPlacable = isPlacable;
		cellInfo.isBan = isBan;
		cellInfo.isReserveBan = isReserveBan;
		return cellInfo;
	}

	public static List<CellInfo> Clone(List<CellInfo> cellInfoes)
	{
		List<CellInfo> clonedCellInfoes = new List<CellInfo>();
		foreach (var cellInfo in cellInfoes)
		{
			clonedCellInfoes.Add(cellInfo.Clone());
		}
		return clonedCellInfoes;
	}
}
