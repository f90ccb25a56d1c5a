/*
 * Page control for the block collection. Show stores the page count and shows or hides the
 * controls. The next and previous buttons step currentIndex, clamp it to 0..count-1 and hand it to
 * the collection panel's SetIndex. UpdatePanel and SetEnable then record the page the panel is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlockCollectionFooterPanel : MonoBehaviour
{
	[SerializeField]
	private List<DeckFotterButton> buttons;
	[SerializeField]
	private BlockCollectionPanel blockCollectionPanel;
	[SerializeField]
	private Button nextButton;
	[SerializeField]
	private Button prevButton;
	[SerializeField]
	private Text currentText;

	private int currentIndex;
	private int maxIndex;

	public void NextButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

		currentIndex++;
		// With three pages on the last page (index 2), next gives 3, which is clamped back to 2,
		// so SetIndex is called again with the same page.
		if (currentIndex >= maxIndex)
		{
			currentIndex = maxIndex - 1;
		}

		blockCollectionPanel.SetIndex(currentIndex);
	}

	public void PrevButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

		currentIndex--;

		if (currentIndex < 0)
		{
			currentIndex = 0;
		}

		blockCollectionPanel.SetIndex(currentIndex);
	}

	public void UpdatePanel(int index)
	{
		// With fewer than two pages, the text, the index and the buttons are all left untouched.
		if (maxIndex < 2)
		{
			return;
		}

		currentText.text = (index + 1).ToString();
		currentIndex = index;
		// The last-page test comes first. With three pages, index 2 shows only previous, index 0
		// shows only next, and index 1 shows both.
		if (currentIndex >= maxIndex - 1)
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

	public void ButtonClicked(int index)
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();
		blockCollectionPanel.SetIndex(index);
	}

	public void Show(int count)
	{
		// The count is stored, but currentIndex is not reset.
		this.maxIndex = count;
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

	public void SetEnable(int index)
	{
		// Unlike UpdatePanel, this skips the page-count check and leaves button visibility alone.
		currentText.text = (index + 1).ToString();
		currentIndex = index;
	}
}
