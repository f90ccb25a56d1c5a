/*
 * Represents one playable piece. From a card type and experience value it derives a shape and ban
 * variant, clones the matching BlockGroup visual from the groups list, scales it and marks banned
 * elements with ban markers. Rotation keeps the direction field, the block's own transform and the
 * group's rotation in step. Each frame, Update turns the group's DragAndDropItem on or off
 * according to the owning box, the player and the tutorial state. Placement runs as a coroutine
 * that animates the group onto a board cell and then reports the move to either the replay manager
 * or the game manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Block : MonoBehaviour
{
    /// <summary>
    /// Set by SetShapeType; shapeType also indexes the groups list, so its enum values must line up
    /// with that list's order.
    /// </summary>
    public BlockType.ShapeType shapeType;
    public int banType;
    public BlockType.CardType cardType;
    public int cardExp;
    /// <summary>
    /// Owning box, assigned by BlockBox.CreateBlock before SetType, because SetShapeType reads it
    /// for the gray color check; Update does nothing while it is null.
    /// </summary>
    public BlockBox parentBox;

    /// <summary>
    /// Visual clone of a groups entry, replaced on every SetShapeType and null before the first
    /// one, which is why most setters check it.
    /// </summary>
    private BlockGroup currentGroup;

    [SerializeField]
    private List<BlockGroup> groups;

    [SerializeField]
    private GameObject banPrefab;

    /// <summary>
    /// Side color passed to SetShapeType; BlockBox.OnPlace hands it to the board with the elements.
    /// </summary>
    public bool isBlack = true;
    /// <summary>
    /// Cell offsets of the shape; CreateBan flags entries by the same index as the group's block
    /// list, so both must share their order.
    /// </summary>
    public List<BlockElement> elements = new List<BlockElement>();
    public BlockElementGroup blockElementGroup;
    /// <summary>
    /// Quarter-turn orientations; MoveToImpl multiplies the numeric value by 90 to get the z
    /// rotation, e.g. Agree270 is 3, giving 270 degrees.
    /// </summary>
    public enum Direction
    {
        Agree0,
        Agree90,
        Agree180,
        Agree270
    }
    public Direction direction;

    /// <summary>
    /// Final scale of a placed group in MoveToImpl, turned into a multiplier by dividing by
    /// ScalingSize.
    /// </summary>
    public const float Player1BlockSizeScaler = 2.88f;
    public const float Player2BlockSizeScaler = 3.7f;

    /// <summary>
    /// Advances direction one quarter turn, wrapping Agree270 back to Agree0, and turns the
    /// transform 90 degrees about z relative to its current rotation; the group gets its own Rotate
    /// call so its contents follow.
    /// </summary>
    public void Rotate()
    {
        Quaternion rotation = transform.rotation;
        if (direction == Direction.Agree0)
        {
            direction = Direction.Agree90;
        }
        else if (direction == Direction.Agree90)
        {
            direction = Direction.Agree180;
        }
        else if( direction == Direction.Agree180)
        {
            direction = Direction.Agree270;
        }
        else
        {
            direction = Direction.Agree0;
        }
        rotation *= Quaternion.AngleAxis(90, Vector3.forward);
        transform.rotation = rotation;
        if (currentGroup != null)
        {
            currentGroup.Rotate();
        }
    }

    public BlockGroup GetCurrentGroup()
    {
        return currentGroup;
    }

    public void MoveTo(Cell target, Direction dir, int boxIndex)
    {
        // Direction is set at once, so callers see the placed orientation before the coroutine
        // finishes.
        direction = dir;
        StartCoroutine(MoveToImpl(target, dir, boxIndex));
    }

    private IEnumerator MoveToImpl(Cell target, Direction dir, int boxIndex)
    {
        BattleDestroyObjectManager.Instance().AddDestroyObject(currentGroup.gameObject);
        Quaternion rotation = transform.rotation;
        // Absolute rotation taken from dir rather than composed with the current one, so earlier
        // Rotate calls don't accumulate; e.g. Agree180 gives 180 degrees.
        rotation = Quaternion.AngleAxis(90 * (int)dir, Vector3.forward);
        transform.rotation = rotation;
        Vector3 pos = target.transform.position;
        Vector3 move = target.transform.position - currentGroup.transform.position;

        bool isGameMode = ModeManager.Instance().GetMode() == ModeManager.Mode.Game;
        float scale = Player1BlockSizeScaler;
        // ScaleBy multiplies the current local scale, which SetShapeType set to ScalingSize, so
        // the product is Player1BlockSizeScaler; e.g. ScalingSize 0.8 gives a multiplier of 3.6,
        // and 0.8 × 3.6 = 2.88. Any earlier ShapeScaling stays in the product.
        scale *= 1.0f / BlockSizeUtility.ScalingSize(shapeType, banType);
        // A block hidden in its box is shown once it is played.
        currentGroup.gameObject.SetActive(true);
        // Color follows the owning player's side at the moment of placement.
        currentGroup.SetAlphaColor(parentBox.GetPlayer().IsBlack);
        currentGroup.StartAutoRotate();
        // One second in game mode and 0.8 seconds otherwise; the wait uses the same value, so the
        // steps after it run once the tweens end.
        float time = isGameMode ? 1f : 0.8f;
        BlockAutoMoveManager.Instance().StartMove(currentGroup.gameObject, target, time);
        iTween.ScaleBy(currentGroup.gameObject, iTween.Hash("x", scale, "y", scale,  "time", time));
        yield return new WaitForSeconds(time);
        ZenneNixSoundManager.Instance().PlayID12_PutBlock();
        currentGroup.EndAutoRotate();
        // The timer restarts only after the animation. In replay and watching modes the replay
        // manager is advanced instead of the game manager being told of a new placement.
        BattleTimeManager.Instance().TimerStart();
        if (ModeManager.Instance().GetMode() == ModeManager.Mode.Replay ||
            ModeManager.Instance().GetMode() == ModeManager.Mode.Watching)
        {
            ReplayManager.Instance().OnPlace();
        }
        else
        {
            GameManager.Instance().OnBlockPlace(target.cellInfo.x, target.cellInfo.y, dir, boxIndex);
        }
    }
    /// <summary>
    /// Slides the group toward toBox and resizes it over the same duration as MoveToImpl, then
    /// calls complete, where the caller does the actual swap. The scale is the ratio of the boxes'
    /// sizes, e.g. a toBox lossy scale of 1.5 over 1.0 enlarges the group by 1.5.
    /// </summary>
    public IEnumerator MoveFromNextBlockBoxToBlockBox(BlockBox fromBox, BlockBox toBox, System.Action complete)
    {
        Vector3 move = toBox.transform.position - fromBox.transform.position;
        bool isGameMode = ModeManager.Instance().GetMode() == ModeManager.Mode.Game;

        float scale = toBox.transform.lossyScale.x / fromBox.transform.lossyScale.x;

        float time = isGameMode ? 1f : 0.8f;

        iTween.MoveBy(currentGroup.gameObject, iTween.Hash("x", move.x, "y", move.y, "easeType", "easeInOutExpo", "time", time, "space", "world"));
        iTween.ScaleBy(currentGroup.gameObject, iTween.Hash("x", scale, "y", scale,  "time", time));
        yield return new WaitForSeconds(time);
        complete();
    }

    /// <summary>
    /// Reports both objects to the destroy manager before destroying them; the group goes
    /// immediately and the block at the end of the frame.
    /// </summary>
    public void DestroyBlock()
    {
        BattleDestroyObjectManager.Instance().AlreadyDestroyed(currentGroup.gameObject);
        BattleDestroyObjectManager.Instance().AlreadyDestroyed(gameObject);
        DestroyImmediate(currentGroup.gameObject);
        Destroy(gameObject);
    }

    /// <summary>
    /// Removes the first drag component found anywhere under the block.
    /// </summary>
    public void NoDragType()
    {
        var dragElement = GetComponentInChildren<DragAndDropItem>();
        if( dragElement != null )
        {
            Destroy(dragElement);
        }
    }

    public void SetDragType( DragAndDropItem.DragType dragType )
    {
        // No-op until SetType has created a group.
        if( currentGroup )
        {
            currentGroup.SetDragType(dragType);
        }
    }
    /// <summary>
    /// Stores the card data and resolves its shape and ban variant through BlockCardTypeInfo before
    /// building the visual.
    /// </summary>
    public void SetType(BlockType.CardType _type, int _exp, bool _isBlack)
    {
        cardType = _type;
        cardExp = _exp;

        var typeInfo = new BlockCardTypeInfo(_type, _exp);
        var shapeTypeInfo = typeInfo.ShapeType();
        SetShapeType(shapeTypeInfo.blockType, shapeTypeInfo.banType, _isBlack);
    }

    public void SetType(BlockCardTypeInfo typeInfo, bool isBlackColor)
    {
        cardType = typeInfo.cardType;
        cardExp = typeInfo.cardExp;

        var shapeTypeInfo = typeInfo.ShapeType();
        SetShapeType(shapeTypeInfo, isBlackColor);
    }

    private void SetShapeType(BlockShapeTypeInfo typeInfo, bool isBlackColor)
    {
        elements = BlockType.BlockElements(typeInfo.blockType, typeInfo.banType);
        blockElementGroup = BlockElementGroup.GetBlockElementGroup(typeInfo.blockType, typeInfo.banType);
        SetShapeType(typeInfo.blockType, typeInfo.banType, isBlackColor);
    }

    public void SetAlpha(float alpha)
    {
        if (currentGroup != null)
        {
            currentGroup.SetAlpha(alpha);
        }
    }

    public void SetColor(Color target)
    {
        if(currentGroup != null)
        {
            currentGroup.SetColor(target);
        }
    }

    public void SetNoColor()
    {
        if(currentGroup != null)
        {
            currentGroup.SetNoColor();
        }
    }

    /// <summary>
    /// Deck display: the group is uncolored and loses the drag component attached to it.
    /// </summary>
    public void SetDeckBlock()
    {
        if (currentGroup != null)
        {
            currentGroup.SetNoColor();
            var dragElement = currentGroup.GetComponent<DragAndDropItem>();
            if (dragElement != null)
            {
                Destroy(dragElement);
            }
        }
    }

    /// <summary>
    /// Rebuilds the visual. Any previous group is reported and destroyed, and a new one is cloned
    /// under this transform. It is colored gray while the owning box's color panel is changing, or
    /// else by side, and then scaled and given its ban markers.
    /// </summary>
    private void SetShapeType(BlockType.ShapeType _type, int _banType, bool _isBlack)
    {
        shapeType = _type;
        banType = _banType;
        isBlack = _isBlack;
        elements = BlockType.BlockElements(_type, _banType);
        blockElementGroup = BlockElementGroup.GetBlockElementGroup(_type, _banType);
        List<int> banIndexes = BlockType.BanIndexes(_type, _banType);
        if (currentGroup != null)
        {
            BattleDestroyObjectManager.Instance().AlreadyDestroyed(currentGroup.gameObject);
            Destroy(currentGroup.gameObject);
        }
        currentGroup = Instantiate(groups[(int)_type], transform);
        if (parentBox != null && parentBox.IsChangingColor())
        {
            currentGroup.SetColor(ColorUtility.GrayColor4());
        }
        else
        {
            currentGroup.SetColor(_isBlack);
        }

        currentGroup.parentBlock = this;

        // The local scale fits the shape to its box, and sizeDelta is divided by the same factor
        // so the rect keeps an effective size of 240; e.g. a scale of 0.5 gives a sizeDelta of
        // 480.
        currentGroup.transform.localScale = BlockSizeUtility.ScalingSize(_type, _banType) * Vector3.one;

        var rectTransform = currentGroup.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(240 / currentGroup.transform.localScale.x, 240 / currentGroup.transform.localScale.y);
        foreach (var banIndex in banIndexes)
        {
            CreateBan(currentGroup, banIndex);
        }
    }

    /// <summary>
    /// Multiplies the current group scale, so repeated calls compound.
    /// </summary>
    public void ShapeScaling( float scale )
    {
        currentGroup.transform.localScale *= scale;
    }

    /// <summary>
    /// False only when a different block is being dragged. Nothing dragged, a dragged item without
    /// a BlockGroup or parent block, or this block itself all allow dragging.
    /// </summary>
    private bool IsCanDrag()
    {
        if (DragAndDropItem.draggedItem == null)
        {
            return true;
        }
        var draggedGroup = DragAndDropItem.draggedItem.GetComponent<BlockGroup>();
        if (draggedGroup == null)
        {
            return true;
        }

        var draggedBlock = draggedGroup.parentBlock;
        if (draggedBlock == null)
        {
            return true;
        }

        if (draggedBlock.gameObject == gameObject)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reevaluated every frame, so changes in player state, tutorial step or another drag take
    /// effect without any notification.
    /// </summary>
    void Update()
    {
        if( currentGroup == null)
        {
            return;
        }
        var dragElement = currentGroup.GetComponent<DragAndDropItem>();
        if( dragElement == null )
        {
            return;
        }
        if( parentBox == null )
        {
            return;
        }
        // The next-block preview box is never draggable.
        if (parentBox.boxIndex == BlockBox.NextBoxIndex)
        {
            dragElement.enabled = false;
        }else if (TutorialBattleManager.Instance().IsBattleTutorial())
        {
            // In the battle tutorial a block is draggable only when the player may drag and the
            // current step's required box and direction match this block; FinishState lifts the
            // restriction.
            if (parentBox.GetPlayer().CanDrag() == false)
            {
                dragElement.enabled = false;
                return;
            }
            var state = TutorialBattleManager.Instance().tutorialState;
            if (state == TutorialBattleManager.BattleTutorialState.CanPutState3 &&
                parentBox.boxIndex == TutorialBattleManager.canPutState3BoxIndex &&
                direction == TutorialBattleManager.canPutState3Direction)
            {
                dragElement.enabled = true;
            }
            else if (state == TutorialBattleManager.BattleTutorialState.SurroundState3 &&
                parentBox.boxIndex == TutorialBattleManager.surroundState3BoxIndex &&
                direction == TutorialBattleManager.surroundState3Direction)
            {
                dragElement.enabled = true;
            }
            else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState1 &&
                       parentBox.boxIndex == TutorialBattleManager.cannotPutState1BoxIndex &&
                       direction == TutorialBattleManager.cannotPutState1Direction)
            {
                dragElement.enabled = true;
            }else if(state == TutorialBattleManager.BattleTutorialState.CannotPutState4 &&
                     parentBox.boxIndex == TutorialBattleManager.cannotPutState1BoxIndex &&
                     direction == TutorialBattleManager.cannotPutState1Direction)
            {
                dragElement.enabled = true;
            }else if(state == TutorialBattleManager.BattleTutorialState.CannotPutState5 &&
                     parentBox.boxIndex == TutorialBattleManager.cannotPutState5BoxIndex &&
                     direction == TutorialBattleManager.cannotPutState5Direction)
            {
                dragElement.enabled = true;
            }else if (state == TutorialBattleManager.BattleTutorialState.FinishState)
            {
                dragElement.enabled = true;
            }
            else
            {
                dragElement.enabled = false;
            }
        }
        else if (parentBox.GetPlayer().CanDrag())
        {
            // Outside the tutorial, dragging is blocked while another block is being dragged.
            dragElement.enabled = IsCanDrag();
        }
        else
        {
            dragElement.enabled = false;
        }
    }

    /// <summary>
    /// Does nothing when the index is past the group's block list. Otherwise it flags the matching
    /// element as banned, parents a ban marker at that block cell's origin with unit scale and
    /// records it in the group's bans.
    /// </summary>
    private void CreateBan(BlockGroup blockGroup, int banIndex)
    {
        var blocks = blockGroup.GetBlockList();
        if (blocks.Count <= banIndex)
        {
            return;
        }

        elements[banIndex].isBan = true;

        GameObject ban = Instantiate(banPrefab, blocks[banIndex].transform);
        ban.transform.localPosition = Vector3.zero;
        ban.transform.localScale = Vector3.one;
        blockGroup.bans.Add(ban);

        
    }

    /// <summary>
    /// One cell of a shape as an offset within the block; isBan is set by CreateBan.
    /// </summary>
    public class BlockElement
    {
        public int x, y;
        public bool isBan;

        public BlockElement(int xPos, int yPos)
        {
            x = xPos;
            y = yPos;
        }
    }
}
