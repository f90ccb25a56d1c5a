/*
 * Page navigator for the skill collection. Show records the page count and hides the arrows and
 * page label when there is only one page. Next and Prev clamp the page index and ask
 * SkillCollectionPanel to jump to it, and UpdatePanel then redraws the label and arrows for the
 * page it is given.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkillCollectionFotterPanel : MonoBehaviour {
    [SerializeField]
    private List<DeckFotterButton> buttons;

    [SerializeField]
    private SkillCollectionPanel skillCollectionPanel;

    [SerializeField]
    private Button nextButton;

    [SerializeField]
    private Button prevButton;

    [SerializeField]
    private Text currentText;

    /// <summary>
    /// Zero-based current page and total page count; valid pages run from 0 to maxIndex - 1.
    /// </summary>
    private int currentIndex;
    private int maxIndex;

    public void NextButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        currentIndex++;
        // Clamps at the last page: with 3 pages, Next on page 2 stays on page 2.
        if (currentIndex >= maxIndex)
        {
            currentIndex = maxIndex - 1;
        }
        skillCollectionPanel.SetIndex(currentIndex);
    }

    public void PrevButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        currentIndex--;
        if (currentIndex < 0)
        {
            currentIndex = 0;
        }
        skillCollectionPanel.SetIndex(currentIndex);
    }

    public void UpdatePanel(int index)
    {
        // With fewer than 2 pages, the label and arrows stay as Show left them, which is hidden.
        if (maxIndex < 2) return;
        currentText.text = (index + 1).ToString();
        currentIndex = index;
        if (currentIndex >= (maxIndex - 1))
        {
            prevButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);
        }
        else if (currentIndex <= 0)
        {
            prevButton.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(true);
        }
        else
        {
            prevButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Jumps straight to index without clamping it.
    /// </summary>
    public void ButtonClicked(int index)
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        skillCollectionPanel.SetIndex(index);
    }

    public void Show(int count)
    {
        maxIndex = count;

        if (count >= 2)
        {
            nextButton.gameObject.SetActive(true);
            prevButton.gameObject.SetActive(true);
            currentText.gameObject.SetActive(true);
        }
        else
        {
            nextButton.gameObject.SetActive(false);
            prevButton.gameObject.SetActive(false);
            currentText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enables only the button at index; an index outside the list disables every button.
    /// </summary>
    public void SetEnable(int index)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].SetEnable(i == index);
        }
    }
}
