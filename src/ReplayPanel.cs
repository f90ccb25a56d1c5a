/*
 * Replay controls: each click plays the click sound, moves ReplayManager one step or to an end,
 * then refreshes which buttons can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayPanel : MonoBehaviour
{
	[SerializeField] private Button nextButton;
	[SerializeField] private Button prevButton;
	[SerializeField] private Button firstButton;
	[SerializeField] private Button finishButton;

	/// <summary>
	/// Each button is enabled only when ReplayManager reports that its move is possible from the
	/// current position.
	/// </summary>
	public void UpdateButton()
	{
		nextButton.interactable = ReplayManager.Instance().IsPossibleReplayNext();
		prevButton.interactable = ReplayManager.Instance().IsPossibleReplayPrev();
		firstButton.interactable = ReplayManager.Instance().IsPossibleReplayStart();
		finishButton.interactable = ReplayManager.Instance().IsPossibleReplayFinish();
	}

	public void NextButtonClicked()
	{
		Debug.Log("NextButtonClicked");
		ZenneNixSoundManager.Instance().PlaySoundClick();

		ReplayManager.Instance().ReplayNext();
		UpdateButton();
	}

	public void PrevButtonClicked()
	{
		Debug.Log("PrevButtonClicked");
		ZenneNixSoundManager.Instance().PlaySoundClick();

		ReplayManager.Instance().ReplayPrev();
		UpdateButton();
	}

	/// <summary>
	/// Next2 jumps to the end of the replay, and Prev2 jumps back to the start.
	/// </summary>
	public void Next2ButtonClicked()
	{
		Debug.Log("Next2ButtonClicked");
		ZenneNixSoundManager.Instance().PlaySoundClick();

		ReplayManager.Instance().ReplayFinish();
		UpdateButton();
	}

	public void Prev2ButtonClicked()
	{
		Debug.Log("Prev2ButtonClicked");
		ZenneNixSoundManager.Instance().PlaySoundClick();

		ReplayManager.Instance().ReplayStart();
		UpdateButton();
	}

	public void HomeButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();
		// When watching a live game, the room is left before the mode returns to TopBattle;
		// otherwise only the mode changes.
		if (ModeManager.Instance().GetMode() == ModeManager.Mode.Watching)
		{
			PhotonMatchingManager.Instance().LeaveRoom(false);
		}
		ModeManager.Instance().SetMode(ModeManager.Mode.TopBattle);
	}
}
