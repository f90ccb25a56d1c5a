/*
 * Draws the arrow-and-cursor hint for the deck steps of the tutorial. Base, target and cursor each
 * come from a scene object chosen by whether TutorialManager is in DeckBlockState or
 * DeckSkillState. Any other state maps all three to the world origin. ArrowStart logs the base,
 * target and angle, then builds, rotates and places a clone of the arrow template. ArrowEnd
 * destroys that clone and hides the cursor.
 */
using UnityEngine;

public class DeckTutorialArrow : MonoBehaviour
{
    [SerializeField]
    private GameObject blockBasePos;
    [SerializeField]
    private GameObject blockTargetPos;
    [SerializeField]
    private GameObject blockCursorPos;

    [SerializeField]
    private GameObject skillBasePos;
    [SerializeField]
    private GameObject skillTargetPos;
    [SerializeField]
    private GameObject skillCursorPos;

    [SerializeField]
    private Arrow arrowTemplate;
    private Arrow currentArrow;

    [SerializeField]
    private Transform cursor;

    public void ArrowStart()
    {
        var targetPos = TargetPosition();
        var basePos = BasePosition();

        Debug.Log("basePos : " + basePos);
        Debug.Log("targetPos : " + targetPos);

        var direction = (targetPos - basePos);
        // Pulls the target back toward the base by the template's Diff, shortening the arrow by
        // that much.
        targetPos -= arrowTemplate.Diff() * direction.normalized;
        direction = (targetPos - basePos);

        // Unsigned angle from up, negated when the arrow points left, so mirrored directions
        // rotate by equal and opposite amounts.
        var angle = Vector3.Angle(direction, Vector3.up);
        if(direction.x < 0)
        {
            angle = -angle;
        }

        Debug.Log("angle : " + angle);

        // The clone shares the template's parent, so it is laid out in the same space.
        currentArrow = Instantiate(arrowTemplate, arrowTemplate.transform.parent);
        currentArrow.Create(direction.magnitude);
        currentArrow.transform.rotation = Quaternion.AngleAxis(angle, Vector3.back);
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
        var state = TutorialManager.Instance().tutorialState;
        if(state == TutorialManager.TutorialState.DeckBlockState)
        {
            return blockBasePos.transform.position;
        }
        else if(state == TutorialManager.TutorialState.DeckSkillState)
        {
            return skillBasePos.transform.position;
        }

        // When both base and target are the origin, the direction is zero. Create then gets length
        // 0, makes no clones and keeps only the three built-in pieces.
        return Vector3.zero;
    }

    private Vector3 CursorPosition()
    {
        var state = TutorialManager.Instance().tutorialState;
        if (state == TutorialManager.TutorialState.DeckBlockState)
        {
            return blockCursorPos.transform.position;
        }
        else if (state == TutorialManager.TutorialState.DeckSkillState)
        {
            return skillCursorPos.transform.position;
        }

        return Vector3.zero;
    }

    private Vector3 TargetPosition()
    {
        var state = TutorialManager.Instance().tutorialState;
        if(state == TutorialManager.TutorialState.DeckBlockState)
        {
            return blockTargetPos.transform.position;
        }
        else if(state == TutorialManager.TutorialState.DeckSkillState)
        {
            return skillTargetPos.transform.position;
        }

        return Vector3.zero;
    }
}
