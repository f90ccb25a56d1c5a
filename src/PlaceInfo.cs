/*
 * Describes one block placement: the target cell, the block's direction and, with the
 * three-argument constructor, a box index. The two-argument constructor leaves boxIndex at 0.
 */
using UnityEngine;

/// <summary>
/// 設置場所を表すクラス
/// </summary>
public class PlaceInfo
{
	public CellInfo cell;
	public Block.Direction direction;
	public int boxIndex; // カカシ用

	public PlaceInfo(CellInfo cellInfo, Block.Direction dir)
	{
		cell = cellInfo;
		direction = dir;
	}

	public PlaceInfo(CellInfo cellInfo, Block.Direction dir, int index)
	{
		cell = cellInfo;
		direction = dir;
		boxIndex = index;
	}
}
