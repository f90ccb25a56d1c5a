/*
 * Shows the description overlay for each battle-tutorial state. SetState first hides every
 * sub-panel and restores the root image and button. For the six board-action states it turns that
 * full-screen image and button off but keeps the root panel shown. For the left-block and score
 * states it shows their panel, and FinishState advances TutorialBattleManager at once. Any other
 * state hides the root panel. The Next button plays a click and advances the manager's state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleTutorialDescriptionPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject initialPanel;

    [SerializeField]
    private List<GameObject> rule1Panels;
    [SerializeField]
    private List<GameObject> rule2Panels;
    [SerializeField]
    private List<GameObject> rule3Panels;

    [SerializeField]
    private GameObject leftBlockPanel;
    [SerializeField]
    private GameObject scorePanel;

    [SerializeField]
    private GameObject finishPanel;
    [SerializeField]
    private Text finishText;

    [SerializeField]
    private GameObject rootPanel;
    [SerializeField]
    private Image rootImage;
    [SerializeField]
    private Button rootButton;

    public void FinishTutorial()
    {
        rootPanel.gameObject.SetActive(false);
    }

    public void NextButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        TutorialBattleManager.Instance().NextState();
    }

    public void FinishOperation()
    {
        AllDeactive();
    }

    public void SetState(TutorialBattleManager.BattleTutorialState state)
    {
        AllDeactive();
        // The previous state may have turned these off, so each call restores them before the
        // per-state changes.
        rootImage.raycastTarget = true;
        rootImage.enabled = true;
        rootButton.enabled = true;

        // Becomes false only for states matched by no branch; every listed state leaves the root
        // panel active.
        bool isActive = true;
        if (state == TutorialBattleManager.BattleTutorialState.CanPutState3)
        {
            // For this and the five following states the raycast target stays set, but the Image
            // and Button components are disabled.
            rootImage.enabled = false;
            rootButton.enabled = false;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.SurroundState3)
        {
            rootImage.enabled = false;
            rootButton.enabled = false;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState1)
        {
            rootImage.enabled = false;
            rootButton.enabled = false;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState3)
        {
            rootImage.enabled = false;
            rootButton.enabled = false;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState4)
        {
            rootImage.enabled = false;
            rootButton.enabled = false;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.CannotPutState5)
        {
            rootImage.enabled = false;
            rootButton.enabled = false;
        }
        else if (state == TutorialBattleManager.BattleTutorialState.LeftBlockState)
        {
            leftBlockPanel.gameObject.SetActive(true);
        }
        else if (state == TutorialBattleManager.BattleTutorialState.ScoreState)
        {
            scorePanel.gameObject.SetActive(true);
        }
        else if (state == TutorialBattleManager.BattleTutorialState.FinishState)
        {
            // FinishState is the only case that also clears the image's raycast target.
            rootImage.raycastTarget = false;
            rootImage.enabled = false;
            rootButton.enabled = false;

            // Advances the manager inside this call. The SetActive at the end runs after that
            // returns, so the root panel ends up active.
            OnComplete();
        }
        else
        {
            isActive = false;
        }

        rootPanel.SetActive(isActive);
    }

    /// <summary>
    /// Waits 1 s, then fades the finish panel over 2 s through SetValue and advances the state when
    /// the fade completes.
    /// </summary>
    private IEnumerator Finish()
    {
        yield return new WaitForSeconds(1f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 2f,
              "onupdate", "SetValue", "oncomplete", "OnComplete"));
    }

    private void OnComplete()
    {
        TutorialBattleManager.Instance().NextState();
    }

    private void SetValue(float value)
    {
        var image = finishPanel.GetComponent<Image>();
        var imageColor = image.color;
        // The panel peaks at 200/255, about 0.78 opacity, while the text reaches full opacity.
        imageColor.a = value * 200 / 255;
        image.color = imageColor;

        // The text is forced to white, so any colour set on it in the scene is replaced.
        var textColor = Color.white;
        textColor.a = value;
        finishText.color = textColor;
    }

    /// <summary>
    /// Hides every sub-panel but not rootPanel, whose visibility SetState decides.
    /// </summary>
    private void AllDeactive()
    {
        initialPanel.gameObject.SetActive(false);
        foreach(var panel in rule1Panels)
        {
            panel.gameObject.SetActive(false);
        }
        foreach (var panel in rule2Panels)
        {
            panel.gameObject.SetActive(false);
        }
        foreach (var panel in rule3Panels)
        {
            panel.gameObject.SetActive(false);
        }

        leftBlockPanel.gameObject.SetActive(false);
        scorePanel.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(false);
    }
}
