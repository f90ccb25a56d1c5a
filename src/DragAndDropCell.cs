using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Where a DragAndDropItem can be dropped: a board cell or a card of the deck screen.
/// A drop is handed to the dragged item.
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
        Card card = GetComponent<Card>();
        if (item != null && card != null)
        {
            item.OnDropOnCard(card);
            return;
        }
        Cell cell = GetComponentInParent<Cell>();
        if (item == null || cell == null)
        {
            return;
        }
        item.OnDropOnCell(cell);
    }
}
