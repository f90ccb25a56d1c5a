/*
 * Tracks the box spanning every coloured or banned cell and widens it for PlacableCells' reach
 * test.
 */
using System.Collections.Generic;
using UnityEngine;

public class CellBound
{
	/// <summary>
	/// With starts of 100 and -100, a board with no such cell leaves min above max, an inverted box
	/// that contains no cell.
	/// </summary>
	public int minX = 100;

	public int minY = 100;

	public int maxX = -100;

	public int maxY = -100;

	public CellBound()
	{
	}

	public CellBound(CellBound bound)
	{
		minX = bound.minX;
		minY = bound.minY;
		maxX = bound.maxX;
		maxY = bound.maxY;
	}

	public static CellBound Create(List<CellInfo> cells)
	{
		CellBound cellBound = new CellBound();
		foreach (CellInfo cell in cells)
		{
			if (!cell.isBan && cell.state == Cell.State.Empty)
			{
				continue;
			}
			if (cell.x < cellBound.minX)
			{
				cellBound.minX = cell.x;
			}
			if (cell.x > cellBound.maxX)
			{
				cellBound.maxX = cell.x;
			}
			if (cell.y < cellBound.minY)
			{
				cellBound.minY = cell.y;
			}
			if (cell.y > cellBound.maxY)
			{
				cellBound.maxY = cell.y;
			}
		}
		return cellBound;
	}

	/// <summary>
	/// Works on a copy, so the origin bound is left unchanged; each side grows by the full block
	/// size.
	/// </summary>
	public static CellBound AddBlockSize(IntVector2 blockSize, CellBound origin)
	{
		CellBound cellBound = new CellBound(origin);
		cellBound.minX -= blockSize.x;
		cellBound.minY -= blockSize.y;
		cellBound.maxX += blockSize.x;
		cellBound.maxY += blockSize.y;
		return cellBound;
	}
}
