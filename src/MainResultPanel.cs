/*
 * Plays the end-of-game result sequence: the two score objects start where the game panel's scores
 * sit, glide to their target spots, and then the result texts and win/lose images fade in.
 * ResultAnimation sets up this start state and launches the coroutine. The coroutine uses iTween
 * for both the move and the fade, and calls the caller's callback once both have had time to
 * finish.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MainResultPanel : MonoBehaviour
{
	[SerializeField] Text vsText;
	[SerializeField] Text player1Text;
	[SerializeField] Text player2Text;
	[SerializeField] Text connectUpText;
	[SerializeField] Text timeUpText;
	[SerializeField] Text giveUpText;
	[SerializeField] RawImage youWin;
	[SerializeField] RawImage youLose;
	[SerializeField] GameObject player1Score;
	[SerializeField] GameObject player2Score;
	[SerializeField] GameObject player1ScoreOnGamePanel;
	[SerializeField] GameObject player2ScoreOnGamePanel;
	[SerializeField] GameObject player1Target;
	[SerializeField] GameObject player2Target;
	/// <summary>
	/// Length in seconds of the score move, the first of the two animation phases.
	/// </summary>
	public const float FirstAnimationTime = 1.5f;

	public void ResultAnimation(System.Action onComplete)
	{
		// Alpha 0 hides every result text and image so they can fade in after the move.
		SetValue(0);
		player1Score.transform.position = player1ScoreOnGamePanel.transform.position;
		player2Score.transform.position = player2ScoreOnGamePanel.transform.position;
		player1ScoreOnGamePanel.SetActive(false);
		player2ScoreOnGamePanel.SetActive(false);
		StartCoroutine(ResultAnimationImpl(onComplete));
	}

	private IEnumerator ResultAnimationImpl(System.Action onComplete)
	{
		var moveTime = FirstAnimationTime;
		// Offsets are measured from the game-panel scores, where the moving scores were just
		// placed, so a relative MoveBy of this offset ends on each target.
		var player1Move = player1Target.transform.position - player1ScoreOnGamePanel.transform.position;
		var player2Move = player2Target.transform.position - player2ScoreOnGamePanel.transform.position;
		iTween.MoveBy(player1Score.gameObject, iTween.Hash("x", player1Move.x, "y", player1Move.y, "easeType", "easeInOutExpo", "time", moveTime, "space", "world"));
		iTween.MoveBy(player2Score.gameObject, iTween.Hash("x", player2Move.x, "y", player2Move.y, "easeType", "easeInOutExpo", "time", moveTime, "space", "world"));


		yield return new WaitForSeconds(moveTime);
		var fadeTime = 1.0f;
		// iTween calls SetValue by name with each value from 0 to 1, so renaming SetValue stops
		// the fade without a compile error.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", fadeTime, "onupdate", "SetValue"));
		yield return new WaitForSeconds(fadeTime);

		// The callback is invoked with no null check, so callers must pass a non-null action; it
		// runs about 2.5 seconds after the start (1.5 s move plus 1 s fade).
		onComplete();
	}

	private void SetValue(float alpha)
	{
		SetAlpha(vsText, alpha);
		SetAlpha(player1Text, alpha);
		SetAlpha(player2Text, alpha);
		SetAlpha(connectUpText, alpha);
		SetAlpha(giveUpText, alpha);
		SetAlpha(timeUpText, alpha);
        SetAlpha(youWin, alpha);
        SetAlpha(youLose, alpha);
	}

	private void SetAlpha(Text text, float alpha)
	{
		// Color is a struct, so it is copied, its alpha is changed and the copy is assigned back.
		var color = text.color;
		color.a = alpha;
		text.color = color;
	}

	private void SetAlpha(RawImage image, float alpha)
	{
		var color = image.color;
		color.a = alpha;
		image.color = color;
	}
}
