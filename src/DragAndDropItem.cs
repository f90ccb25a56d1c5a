using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Something the player drags: a block of a box or the skill of a skill box onto a board cell
/// (DragAndDropCell), or a card of the deck screen onto another card. While it is dragged an icon
/// follows the finger; the item itself stays in its box, so a refused drop leaves it where it was.
/// </summary>
public class DragAndDropItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public enum DragType
    {
        Normal,
        GameBlock,
    }

    public DragType dragType = DragType.Normal;

    /// <summary>
    /// True while a drop places a block or uses a skill; no drag starts meanwhile.
    /// </summary>
    public static bool isOnPlacing;

    /// <summary>
    /// The item being dragged, null when none is.
    /// </summary>
    public static GameObject draggedItem;

    private static GameObject icon;

    public static void DestroyIcon()
    {
        if (icon != null)
        {
            Destroy(icon);
            icon = null;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isOnPlacing || draggedItem != null)
        {
            return;
        }
        draggedItem = gameObject;
        icon = new GameObject("DragIcon");
        icon.transform.SetParent(transform.root);
        icon.transform.position = transform.position;

        BlockBox blockBox = GetComponentInParent<BlockBox>();
        SkillBox skillBox = GetComponentInParent<SkillBox>();
        if (dragType == DragType.GameBlock && blockBox != null)
        {
            BoardManager.Instance().BoardReady(blockBox.boxIndex);
            blockBox.OnBeginDrag();
        }
        else if (skillBox != null)
        {
            BoardManager.Instance().BoardSkillReady();
            skillBox.OnBeginDrag();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (draggedItem != gameObject)
        {
            return;
        }
        if (icon != null)
        {
            icon.transform.position = new Vector3(eventData.position.x, eventData.position.y, 0f);
        }

        GameObject over = eventData.pointerCurrentRaycast.gameObject;
        if (over == null)
        {
            over = eventData.pointerEnter;
        }
        Cell cell = over != null ? over.GetComponentInParent<Cell>() : null;
        if (cell == null)
        {
            return;
        }

        BlockBox blockBox = GetComponentInParent<BlockBox>();
        SkillBox skillBox = GetComponentInParent<SkillBox>();
        if (dragType == DragType.GameBlock && blockBox != null)
        {
            blockBox.OnBoardDrag(cell.cellInfo.x, cell.cellInfo.y);
        }
        else if (skillBox != null)
        {
            skillBox.OnBoardDrag(cell.cellInfo.x, cell.cellInfo.y);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (draggedItem != gameObject)
        {
            return;
        }
        DestroyIcon();
        draggedItem = null;
        if (dragType == DragType.GameBlock || GetComponentInParent<SkillBox>() != null)
        {
            BoardManager.Instance().HighLightOff();
        }
    }

    /// <summary>
    /// Called by the board cell the item was dropped on: a block goes there if the cell is
    /// placeable for it, a skill is used there if the cell is a target of the skill; otherwise
    /// nothing happens and the item stays in its box.
    /// </summary>
    public void OnDropOnCell(Cell cell)
    {
        if (draggedItem != gameObject)
        {
            return;
        }
        int x = cell.cellInfo.x;
        int y = cell.cellInfo.y;

        BlockBox blockBox = GetComponentInParent<BlockBox>();
        SkillBox skillBox = GetComponentInParent<SkillBox>();
        if (dragType == DragType.GameBlock && blockBox != null)
        {
            if (!cell.cellInfo.isPlacable)
            {
                Debug.Log("Cannot place at " + x + "," + y);
                return;
            }
            isOnPlacing = true;
            // Placing destroys this block, so the drag is ended here.
            EndDrop();
            GameManager.Instance().OnBlockPlace(x, y, blockBox.currentBlock.direction, blockBox.boxIndex);
            isOnPlacing = false;
        }
        else if (skillBox != null)
        {
            if (!cell.cellInfo.isPlacable)
            {
                Debug.Log("Cannot use the skill at " + x + "," + y);
                return;
            }
            isOnPlacing = true;
            EndDrop();
            SkillManager.Instance().StartSkill();
            SkillManager.Instance().UseSkill(new List<IntVector2>() { new IntVector2(x, y) });
            isOnPlacing = false;
        }
    }

    /// <summary>
    /// Called by the deck screen's card the item was dropped on: the dragged card and that card
    /// are clicked in turn, so CardExchange selects the one and exchanges it with the other; the
    /// tutorial's deck block step then moves on. A card dropped on itself stays as it was.
    /// </summary>
    public void OnDropOnCard(Card card)
    {
        Card dragged = GetComponent<Card>();
        if (draggedItem != gameObject || dragged == null)
        {
            return;
        }
        // The exchange may rebuild the collection's cards, this one too, so the drag is ended here.
        DestroyIcon();
        draggedItem = null;
        if (card == dragged)
        {
            return;
        }
        dragged.cardClickedCallback(dragged.index);
        card.cardClickedCallback(card.index);
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckBlockState)
        {
            TutorialManager.Instance().NextState();
        }
    }

    private void EndDrop()
    {
        DestroyIcon();
        draggedItem = null;
        BoardManager.Instance().HighLightOff();
    }
}
