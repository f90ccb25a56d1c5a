/*
 * Drives the message overlay for TutorialManager. SetState hides every message sub-panel and
 * disables the root image and button. It then keeps the root panel shown for the initial,
 * treasure-description, block and skill treasure, deck and finish states, and hides it for the
 * rest. TreasureDescriptionState advances itself after a 0.1 s coroutine. The Next button plays a
 * click and advances the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMessagePanel : MonoBehaviour
{
    [SerializeField]
    private GameObject rootPanel;

    [SerializeField]
    private GameObject initialPanel;
    [SerializeField]
    private GameObject battleTabForShopPanel;
    [SerializeField]
    private GameObject treasureDescriptionPanel;

    [SerializeField]
    private GameObject blockTreasure1Panel;
    [SerializeField]
    private GameObject skillTreasure1Panel;

    [SerializeField]
    private GameObject deckState1Panel;
    [SerializeField]
    private GameObject deckState2Panel;

    [SerializeField]
    private GameObject finishPanel;

    [SerializeField]
    private Image rootImage;
    [SerializeField]
    private Button rootButton;

    public void StartTutorial()
    {
        // Enters Initial1State directly on this panel without going through TutorialManager.
        SetState(TutorialManager.TutorialState.Initial1State);
    }

    public void FinishTutorial()
    {
        rootPanel.gameObject.SetActive(false);
    }

    public void NextButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        TutorialManager.Instance().NextState();
    }

    private IEnumerator FinishTreasureDescriptionState()
    {
        yield return new WaitForSeconds(0.1f);
        TutorialManager.Instance().NextState();
    }

    public void SetState(TutorialManager.TutorialState state)
    {
        Debug.Log("SetState : " + state);
        AllDeactive();

        bool isActive = true;
        // The empty branches re-show no sub-panel; they only keep isActive true, so the root panel
        // stays visible.
        if (state == TutorialManager.TutorialState.Initial1State)
        {

        }
        else if (state == TutorialManager.TutorialState.TreasureDescriptionState)
        {
            // The coroutine advances the manager 0.1 s later, so this state moves on without a
            // button press.
            StartCoroutine(FinishTreasureDescriptionState());
        }
        else if (state == TutorialManager.TutorialState.BlockTreasureState1 ||
            state == TutorialManager.TutorialState.SkillTreasureState1 ||
            state == TutorialManager.TutorialState.DeckBlockState ||
            state == TutorialManager.TutorialState.DeckSkillState ||
            state == TutorialManager.TutorialState.FinishState)
        {

        }
        else
        {
            isActive = false;
        }

        rootPanel.SetActive(isActive);
    }

    private void AllDeactive()
    {
        initialPanel.gameObject.SetActive(false);
        battleTabForShopPanel.gameObject.SetActive(false);
        treasureDescriptionPanel.gameObject.SetActive(false);
        blockTreasure1Panel.gameObject.SetActive(false);
        skillTreasure1Panel.gameObject.SetActive(false);
        deckState1Panel.gameObject.SetActive(false);
        deckState2Panel.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(false);

        // After every SetState the root image and button end up disabled, and no code in this
        // class turns them back on.
        rootImage.enabled = false;
        rootButton.enabled = false;
    }
}
