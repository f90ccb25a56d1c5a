/*
 * Shows a locked time treasure box with its total unlock time and closed-box texture, and plays
 * the arrival animation when a box is newly added. AddTreasure only fills the panel, hides the
 * image and raises a flag. The next Update consumes the flag, saves the image transform, registers
 * a restore action and the animation coroutine with TouchableManager under the box index, and
 * starts the coroutine. While the flag is up, Show returns early, so the hidden image is not
 * revealed before the animation begins.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasureBoxLockedPanel : MonoBehaviour
{
    [SerializeField]
    Text totalTimeText;
    [SerializeField]
    Text lockedText;
    [SerializeField]
    Text recommendUnlockText;
    [SerializeField]
    RawImage treasureImage;
    [SerializeField]
    Animator animator;

    /// <summary>
    /// Image transform saved when the animation starts; the registered completion action puts it
    /// back.
    /// </summary>
    Vector3 localPosition;
    Quaternion localRotation;
    Vector3 localScale;

    /// <summary>
    /// Raised by AddTreasure and cleared on the next Update; while it is up, the box panel also
    /// leaves this panel active.
    /// </summary>
    bool addTreasureAnimation = false;
    TimeTreasureBox addTreasureBox;

    public bool IsAddingTreasureAnimation()
    {
        return addTreasureAnimation;
    }

	void Update()
    {
        if(addTreasureAnimation)
        {
            Debug.Log("Start AddTreasureAnimation");
            addTreasureAnimation = false;

            localPosition = treasureImage.transform.localPosition;
            localRotation = treasureImage.transform.localRotation;
            localScale = treasureImage.transform.localScale;

            // The action undoes the animation: it restores the saved transform, turns the animator
            // off and makes the image opaque white. It is stored under the box index and cleared
            // again at the end of the coroutine.
            TouchableManager.Instance().SetTreasureAnimationCompleteAction(() => {
                Debug.Log("Complete AddTreasureAnimation");
                treasureImage.transform.localPosition = localPosition;
                treasureImage.transform.localRotation = localRotation;
                treasureImage.transform.localScale = localScale;
                animator.enabled = false;
                treasureImage.color = Color.white;
            }, addTreasureBox.boxIndex);

            Coroutine coroutine = StartCoroutine(TreasureAnimation(addTreasureBox));
            TouchableManager.Instance().AddTreasureCoroutine(this, coroutine, addTreasureBox.boxIndex);
        }
    }

    void SetTreasureAlpha(float alpha)
    {
        Color color = treasureImage.color;
        color.a = alpha;
        treasureImage.color = color;
    }

    public void AddTreasure(TimeTreasureBox box)
    {
        UpdatePanel(box);

        // The image stays transparent until Show sets alpha back to 1 at the end of the coroutine;
        // by then the flag is already cleared, so Show no longer returns early.
        SetTreasureAlpha(0f);

        gameObject.SetActive(true);
        addTreasureAnimation = true;
        addTreasureBox = box;
    }

    /// <summary>
    /// Timeline: wait 0.5 s, trigger the appear animation, play the box sound 1 s later, then 1 s
    /// after that reveal the panel and unregister the coroutine and the completion action, then
    /// wait a final 0.5 s.
    /// </summary>
    IEnumerator TreasureAnimation(TimeTreasureBox box)
    {
        yield return new WaitForSeconds(0.5f);
        animator.enabled = true;
        animator.SetTrigger("TreasureAppear");
        yield return new WaitForSeconds(1f);
        ZenneNixSoundManager.Instance().PlayID25_TreasureBox();
        yield return new WaitForSeconds(1f);
        Show(box);
        TouchableManager.Instance().ClearTreasureCoroutine(addTreasureBox.boxIndex);
        TouchableManager.Instance().ClearTreasureAnimationCompleteAction(addTreasureBox.boxIndex);
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Uses at most two units: hours with optional minutes, else minutes with optional seconds,
    /// else seconds alone. For example, 1:30:45 gives 1 hour 30 minutes with the seconds dropped,
    /// and 0:00:00 gives 0 seconds.
    /// </summary>
    void UpdatePanel(TimeTreasureBox box)
    {
        TimeSpan totalTime = box.GetTotalTime();
        string totalTimeString = string.Empty;
        if (totalTime.Hours > 0)
        {
            totalTimeString += totalTime.Hours.ToString() + I2.Loc.ScriptLocalization.TRANS3_HOUR;
            if (totalTime.Minutes > 0)
            {
                totalTimeString += (totalTime.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE);
            }
        }
        else if (totalTime.Minutes > 0)
        {
            totalTimeString += totalTime.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE;
            if (totalTime.Seconds > 0)
            {                    
                totalTimeString += (totalTime.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND);
            }
        }
        else
        {
            totalTimeString += totalTime.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND;

        }
        totalTimeText.text = totalTimeString;

        if(TreasureBoxManager.Instance().IsUnlocking())
        {
        }

        treasureImage.texture = TreasureBoxManager.Instance().ClosedTreasureTexture(box.currentType);
    }

    public void Show(TimeTreasureBox box)
    {
        if(addTreasureAnimation)
        {
            return;
        }

        SetTreasureAlpha(1f);

        UpdatePanel(box);

        gameObject.SetActive(true);
    }
}
