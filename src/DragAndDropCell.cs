using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Where a DragAndDropItem can be dropped: a board cell (or a card slot of the deck screens).
/// A drop on a board cell is handed to the dragged item.
/// </summary>
public class DragAndDropCell : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            return;
        }
        DragAndDropItem item = eventData.pointerDrag.GetComponent<DragAndDropItem>();
        Cell cell = GetComponentInParent<Cell>();
        if (item == null || cell == null)
        {
            return;
        }
        item.OnDropOnCell(cell);
    }
}
