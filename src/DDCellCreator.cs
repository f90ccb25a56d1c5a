/*
 * Builds the 16 by 16 grid by cloning a template cell and spacing the copies evenly between the
 * template and two corner markers. It returns them column by column, the order that
 * BoardInfo.GetCell's index formula expects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ドラッグアンドドロップセルを作るクラス
/// </summary>
public class DDCellCreator : MonoBehaviour
{
	[SerializeField]
	private DragAndDropCell templateDDCell;
	[SerializeField]
	private Cell templateCell;
	[SerializeField]
	private Transform rightupper;
	[SerializeField]
	private Transform leftlower;
	[SerializeField]
	private Transform bg;


	public float CalcCellSize()
	{
		var range = rightupper.position;
		// Spacing between neighbouring cells: the distance from leftlower to rightupper split into
		// 15 gaps for 16 cells.
		return (range.x - leftlower.transform.position.x) / (Cell.CellColumnNumber - 1);
	}

	public List<Cell> Create()
	{
		// 位置決め
		const int cellCountPerSide = Cell.CellColumnNumber;
		var range = rightupper.position;
		// The column step runs from the template toward the right corner. The row step runs toward
		// the lower corner, so it is negative when the template sits above that corner and
		// increasing y moves cells down.
		float dx = (range.x - templateCell.transform.position.x) / (cellCountPerSide - 1);
		range = leftlower.position;
		float dy = (range.y - templateCell.transform.position.y) / (cellCountPerSide - 1);

		//生成
		List<Cell> cells = new List<Cell>();
		for (int x = 0; x < cellCountPerSide; x++)
		{
			for (int y = 0; y < cellCountPerSide; y++)
			{
				var cell = Instantiate<Cell>(templateCell, templateCell.transform.parent);
				cell.transform.position = templateCell.transform.position + (Vector3.right * dx * x) + (Vector3.up * dy * y);
				cell.gameObject.SetActive(true);
				// Stored coordinates are 1-based, matching BoardInfo and SurroundLogic.
				cell.cellInfo.x = x + 1;
				cell.cellInfo.y = y + 1;
				cells.Add(cell);
			}
		}
		foreach (var cell in cells)
		{
			cell.transform.SetAsLastSibling(); // 下の奥から生成しているので、逆順にして手前から並ぶようにする。スケールが変わるとき、小さいほうだとボタン判定が大きくなる。
		}
		// The background is moved after the cells so that it also ends up last among the siblings.
		bg.SetAsLastSibling();
		return cells;
	}
}
