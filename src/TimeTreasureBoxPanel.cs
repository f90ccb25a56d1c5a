/*
 * Controls one time treasure box slot. Show picks which of four sub-panels is visible from the
 * box's current state and sets the background and animator to match; StartUnlock, Unlock and Clean
 * just rerun it. AddTreasure instead hands off to the locked panel's arrival animation. A click
 * passes touch, tutorial and time-cheat checks, then opens the popup in the matching mode or, for
 * an unlocked box, collects the treasure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeTreasureBoxPanel : MonoBehaviour
{
    [SerializeField]
    private TimeTreasureBox timeTreasureBox;
    [SerializeField]
    private TimeTreasureBoxLockedPanel timeTreasureBoxLockedPanel;
    [SerializeField]
    private TimeTreasureBoxUnlockedPanel timeTreasureBoxUnlockedPanel;
    [SerializeField]
    private TimeTreasureBoxUnlockingPanel timeTreasureBoxUnlockingPanel;
    [SerializeField]
    private TimeTreasureBoxNoTreasurePanel timeTreasureBoxNoTreasurePanel;
    [SerializeField]
    private TimeTreasurePopupPanel timeTreasurePopupPanel;
    [SerializeField]
    private Texture2D normalBg;
    [SerializeField]
    private Texture2D harenchiBg;
    [SerializeField]
    private Image bgImage;
    [SerializeField]
    private Animator animator;

    public void Show()
    {
        // The locked panel stays active during its arrival animation, because deactivating its
        // GameObject would stop the running coroutine.
        if(!timeTreasureBoxLockedPanel.IsAddingTreasureAnimation())
        {
            timeTreasureBoxLockedPanel.gameObject.SetActive(false);

        }
        timeTreasureBoxUnlockedPanel.gameObject.SetActive(false);
        timeTreasureBoxUnlockingPanel.gameObject.SetActive(false);
        timeTreasureBoxNoTreasurePanel.gameObject.SetActive(false);
        // A locked box that is still animating matches no branch, so the locked panel is left as
        // AddTreasure set it up.
        if (timeTreasureBox.currentState == TimeTreasureState.Type.Locked && !timeTreasureBoxLockedPanel.IsAddingTreasureAnimation())
        {
            animator.enabled = false;
            bgImage.transform.localScale = Vector3.one;
            // Each call creates a new sprite from the texture, with its pivot at the bottom-left
            // corner.
            bgImage.sprite = Sprite.Create(normalBg, new Rect(0, 0, normalBg.width, normalBg.height), Vector2.zero);

            timeTreasureBoxLockedPanel.Show(timeTreasureBox);
        }
        else if (timeTreasureBox.currentState == TimeTreasureState.Type.Unlocked)
        {
            // Only the unlocked state runs the animator and uses the alternate background; the
            // other branches also reset the background scale to one when they turn the animator
            // off.
            animator.enabled = true;
            bgImage.sprite = Sprite.Create(harenchiBg, new Rect(0, 0, harenchiBg.width, harenchiBg.height), Vector2.zero);

            timeTreasureBoxUnlockedPanel.Show(timeTreasureBox);
        }
        else if (timeTreasureBox.currentState == TimeTreasureState.Type.Unlocking)
        {
            animator.enabled = false;
            bgImage.transform.localScale = Vector3.one;
            bgImage.sprite = Sprite.Create(normalBg, new Rect(0, 0, normalBg.width, normalBg.height), Vector2.zero);

            timeTreasureBoxUnlockingPanel.Show(timeTreasureBox);
        }
        else if (timeTreasureBox.currentState == TimeTreasureState.Type.NoTreasure)
        {
            animator.enabled = false;
            bgImage.transform.localScale = Vector3.one;
            bgImage.sprite = Sprite.Create(normalBg, new Rect(0, 0, normalBg.width, normalBg.height), Vector2.zero);
            timeTreasureBoxNoTreasurePanel.gameObject.SetActive(true);
        }
    }

    public void AddTreasure()
    {
        // Hides every sub-panel and restores the plain background whatever the previous state was,
        // before the locked panel's arrival animation starts.
        timeTreasureBoxLockedPanel.gameObject.SetActive(false);
        timeTreasureBoxUnlockedPanel.gameObject.SetActive(false);
        timeTreasureBoxUnlockingPanel.gameObject.SetActive(false);
        timeTreasureBoxNoTreasurePanel.gameObject.SetActive(false);
        animator.enabled = false;
        bgImage.transform.localScale = Vector3.one;
        bgImage.sprite = Sprite.Create(normalBg, new Rect(0, 0, normalBg.width, normalBg.height), Vector2.zero);
        timeTreasureBoxLockedPanel.AddTreasure(timeTreasureBox);
    }

    public void StartUnlock()
    {
        Show();
    }

    public void Unlock()
    {
        Show();
    }

    public void Clean()
    {
        Show();
    }

    /// <summary>
    /// Only the unlocking panel's text changes here, not which sub-panel is visible.
    /// </summary>
    public void UnlockingInfo(TimeSpan leftTime, int coin)
    {
        timeTreasureBoxUnlockingPanel.SetInfo(leftTime, coin);
    }

    public void ButtonClicked()
    {
        // Guards run in order: empty slot, touch disabled, tutorial, time cheating. A click that
        // passes the touch check clears TouchableManager even if a later guard returns.
        if (timeTreasureBox.currentState == TimeTreasureState.Type.NoTreasure)
            return;

        if(!TouchableManager.Instance().IsTouchable())
        {
            return;
        }
        TouchableManager.Instance().Clear();

        // During the tutorial, only box 0 in the block-treasure step or box 1 in the
        // skill-treasure step accepts clicks.
        if(!TutorialManager.Instance().IsTutorialFinish())
        {
            if(TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState1 && timeTreasureBox.boxIndex == 0)
            {
            }
            else if(TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState1 && timeTreasureBox.boxIndex == 1)
            {
            }
            else
            {
                return;
            }
        }

        if(CheatingManager.Instance().IsTimeCheating())
        {
            return;
        }

        ZenneNixSoundManager.Instance().PlaySoundClick();
        
        if (timeTreasureBox.currentState == TimeTreasureState.Type.Locked)
        {
            // A locked box opens the popup in locked mode only when no other box is unlocking;
            // otherwise it uses the other-unlocking mode.
            if (!TreasureBoxManager.Instance().IsUnlocking())
            {
                timeTreasurePopupPanel.Locked(timeTreasureBox);
                timeTreasurePopupPanel.gameObject.SetActive(true);
                timeTreasurePopupPanel.Show();
            }
            else
            {
                timeTreasurePopupPanel.OtherUnlocking(timeTreasureBox);
                timeTreasurePopupPanel.gameObject.SetActive(true);
                timeTreasurePopupPanel.Show();
            }
        }
        else if (timeTreasureBox.currentState == TimeTreasureState.Type.Unlocked)
        {
            // An unlocked box is collected directly, with no popup.
            TreasureBoxManager.Instance().GetTreasure(timeTreasureBox.boxIndex);
        }
        else if (timeTreasureBox.currentState == TimeTreasureState.Type.Unlocking)
        {
            timeTreasurePopupPanel.SelfUnlocking(timeTreasureBox);
            timeTreasurePopupPanel.gameObject.SetActive(true);
            timeTreasurePopupPanel.Show();
        }
    }
}
