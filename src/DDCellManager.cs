using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 256 board cells, ordered as BoardManager indexes them: (x-1)*16 + (y-1). They are made by
/// DDCellCreator the first time they are asked for, unless the scene already lists them.
/// </summary>
public class DDCellManager : MonoBehaviour
{
    private static DDCellManager manager;

    [SerializeField]
    private DDCellCreator creator;

    [SerializeField]
    private List<Cell> cellList = new List<Cell>();

    public static DDCellManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<DDCellManager>();
        }
        return manager;
    }

    public List<Cell> cells
    {
        get
        {
            if (cellList == null || cellList.Count == 0)
            {
                cellList = creator.Create();
            }
            return cellList;
        }
    }
}
