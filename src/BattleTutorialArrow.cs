/*
 * Draws the battle-tutorial hint. ArrowStart reads TutorialBattleManager's current state and picks
 * a start point (one of three block boxes or the skill box), a board cell as the target and a
 * cursor spot. It clones the arrow template, sizes it to the gap and rotates it along the gap.
 * ArrowEnd destroys the clone made by the latest ArrowStart and hides the cursor. BasePosition and
 * CursorPosition use the same state-to-index mapping, so a change to one needs the same change in
 * the other.
 */
using UnityEngine;

public class BattleTutorialArrow : MonoBehaviour
{
    [SerializeField]
    private GameObject player1BlockBox1;
    [SerializeField]
    private GameObject player1BlockBox2;
    [SerializeField]
    private GameObject player1BlockBox3;

    [SerializeField]
    private GameObject player1SkillBox;

    [SerializeField]
    private GameObject player1BlockCursor1;
    [SerializeField]
    private GameObject player1BlockCursor2;
    [SerializeField]
    private GameObject player1BlockCursor3;

    [SerializeField]
    private GameObject player1SkillCursor;


    [SerializeField]
    private Arrow arrowTemplate;
    /// <summary>
    /// Holds only the clone from the most recent ArrowStart; ArrowEnd destroys that one.
    /// </summary>
    private Arrow currentArrow;

    [SerializeField]
    private Transform cursor;

    public void ArrowStart()
    {
        var targetPos = TargetPosition();
        var basePos = BasePosition();
        var direction = (targetPos - basePos);
        // The target moves back toward the base by Diff, so a 300-unit gap with a Diff of 40 gives
        // a 260-unit arrow. Create receives that shortened length.
        targetPos -= arrowTemplate.Diff() * direction.normalized;
        direction = (targetPos - basePos);

        // Vector3.Angle is unsigned, from 0 to 180. Flipping the sign for leftward directions
        // gives mirrored targets opposite rotations: direction (1,1) gives 45 and (-1,1) gives
        // -45.
        var angle = Vector3.Angle(direction, Vector3.up);
        if(direction.x < 0)
        {
            angle = -angle;
        }

        currentArrow = Instantiate(arrowTemplate, arrowTemplate.transform.parent);
        currentArrow.Create(direction.magnitude);
        currentArrow.transform.rotation = Quaternion.AngleAxis(angle, Vector3.back);
        // The arrow is anchored at the pulled-back target, not at the base.
        currentArrow.transform.position = targetPos;
        currentArrow.gameObject.SetActive(true);
        
        cursor.position = CursorPosition();
        cursor.gameObject.SetActive(true);
    }

    public void ArrowEnd()
    {
        Destroy(currentArrow.gameObject);
        cursor.gameObject.SetActive(false);
    }

    private Vector3 BasePosition()
    {
        var state = TutorialBattleManager.Instance().tutorialState;
        // States not listed below keep index 0 and fall back to the first block box.
        var index = 0;
        if (state == TutorialBattleManager.BattleTutorialState.CanPutState3)
        {
            index = TutorialBattleManager.canPutState3BoxIndex;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.SurroundState3)
        {
            index = TutorialBattleManager.surroundState3BoxIndex;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState1)
        {
            index = TutorialBattleManager.cannotPutState1BoxIndex;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState3)
        {
            // The skill-box step returns directly and skips the index lookup.
            return player1SkillBox.transform.position;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState4)
        {
            // CannotPutState4 reuses state 1's box index, so it starts from the same box as
            // CannotPutState1.
            index = TutorialBattleManager.cannotPutState1BoxIndex;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState5)
        {
            index = TutorialBattleManager.cannotPutState5BoxIndex;
        }

        if(index == 0)
        {
            return player1BlockBox1.transform.position;
        }
        else if(index == 1)
        {
            return player1BlockBox2.transform.position;
        }
        else if(index == 2)
        {
            return player1BlockBox3.transform.position;
        }

        // An index outside 0 to 2 gives the world origin.
        return Vector3.zero;
    }

    private Vector3 CursorPosition()
    {
        var state = TutorialBattleManager.Instance().tutorialState;
        // Same mapping as BasePosition, but it returns the matching cursor object instead of the
        // box.
        var index = 0;
        if (state == TutorialBattleManager.BattleTutorialState.CanPutState3)
        {
            index = TutorialBattleManager.canPutState3BoxIndex;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.SurroundState3)
        {
            index = TutorialBattleManager.surroundState3BoxIndex;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState1)
        {
            index = TutorialBattleManager.cannotPutState1BoxIndex;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState3)
        {
            return player1SkillCursor.transform.position;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState4)
        {
            index = TutorialBattleManager.cannotPutState1BoxIndex;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState5)
        {
            index = TutorialBattleManager.cannotPutState5BoxIndex;
        }

        if(index == 0)
        {
            return player1BlockCursor1.transform.position;
        }
        else if(index == 1)
        {
            return player1BlockCursor2.transform.position;
        }
        else if(index == 2)
        {
            return player1BlockCursor3.transform.position;
        }

        return Vector3.zero;
    }

    private Vector3 TargetPosition()
    {
        var state = TutorialBattleManager.Instance().tutorialState;
        // States not listed below point at cell (0,0).
        var pos = new IntVector2(0, 0);
        if(state == TutorialBattleManager.BattleTutorialState.CanPutState3)
        {
            pos = TutorialBattleManager.canPutState3Pos;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.SurroundState3)
        {
            pos = TutorialBattleManager.surroundState3Pos;
        }
        else if(state == TutorialBattleManager.BattleTutorialState.CannotPutState1)
        {
            pos = TutorialBattleManager.cannotPutState1Pos;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState3)
        {
            pos = TutorialBattleManager.cannotPutState3Pos;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState4)
        {
            // CannotPutState4 targets the same cell as CannotPutState1.
            pos = TutorialBattleManager.cannotPutState1Pos;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState5)
        {
            pos = TutorialBattleManager.cannotPutState5Pos;
        }

        // The target is the world position of the board cell that BoardManager returns for the
        // chosen coordinates.
        var cell = BoardManager.Instance().GetCell(pos.x, pos.y);
        return cell.transform.position;
    }
}
