/*
 * Shows one player's score, rating and remaining block count during a battle. The playerType field
 * selects which side it reads. Update polls the game state every frame. When the displayed score
 * differs from the real one, it starts a 0.5s iTween count, and new counts are blocked until that
 * count finishes. While the first-player bonus is showing, the score is held for whichever side is
 * black.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour {
	[SerializeField] PlayerType.Type playerType;

	[SerializeField] Text scoreText;
	[SerializeField] Text rankText;
	[SerializeField] Text leftNumberText;

	[SerializeField] ScoreTimePanel scorePanel;

	bool isShowingFirstPlayerBonus = false;

	bool isOnScoreAnimation = false;

	float currentScoreForAnimation;
	float targetScoreForAnimation;

	// Update is called once per frame
	void Update () {
		// couldSetScore goes false while the first-player bonus is shown and this side is black,
		// so the displayed score stays fixed during the bonus.
		float score = 0;
		int leftNumber = 0;
		bool couldSetScore = true;
		if(playerType == PlayerType.Type.Player1)
		{
			if(isShowingFirstPlayerBonus && GameManager.Instance().Player1.IsBlack)
			{
				couldSetScore = false;
			}
			else
			{
				score = ScoreUtility.FormalScore(true);
			}

			leftNumber = GameManager.Instance().playerSetting.LeftBlockNumber(true);

			rankText.text = GameManager.Instance().playerSetting.GetPlayer(true).Rating.ToString("N0");
		}
		else
		{
			if(isShowingFirstPlayerBonus && GameManager.Instance().Player2.IsBlack)
			{
				couldSetScore = false;
			}
			else
			{
				score = ScoreUtility.FormalScore(false);	
			}
			leftNumber = GameManager.Instance().playerSetting.LeftBlockNumber(false);
		
			rankText.text = GameManager.Instance().playerSetting.GetPlayer(false).Rating.ToString("N0");
		}

		if(couldSetScore && !isOnScoreAnimation)
		{
			// The shown text is parsed back into a number, so scoreText must always hold a
			// parseable value, such as SetScore's one-decimal format.
			float currentScore = float.Parse(scoreText.text);
			if(currentScore != score)
			{
				ScoreAnimation(currentScore, score);
			}
			else
			{
				scoreText.text = score.ToString();
			}	
		}
		
		leftNumberText.text = leftNumber.ToString();
	}

	void ScoreAnimation(float current, float target)
	{
		isOnScoreAnimation = true;
		currentScoreForAnimation = current;
		targetScoreForAnimation = target;
		float animationTime = 0.5f;
		iTween.ValueTo(gameObject,iTween.Hash("from", 0f, "to", 1f, "time" , animationTime, "onupdate", "SetValueScoreAnimation", "oncomplete", "OnCompleteScoreAnimation"));
		// The score panel's own animation plays only when the score goes up.
		if(targetScoreForAnimation > currentScoreForAnimation)
		{
			scorePanel.StartAnimation();
		}
	}

	void SetValueScoreAnimation(float progress)
	{
		// Linear count from the old to the new score: from 10 to 14, a progress of 0.25 shows 11.
		float score = currentScoreForAnimation + progress * (targetScoreForAnimation - currentScoreForAnimation);
		SetScore(score);
	}

	void OnCompleteScoreAnimation()
	{
		SetScore(targetScoreForAnimation);
		// Cleared only after the final value is written, which lets Update compare against the
		// finished score.
		isOnScoreAnimation = false;
	}

	public void StartFirstPlayerBonus()
	{
		isShowingFirstPlayerBonus = true;
	}

	public void SetScore(float score)
	{
		scoreText.text = string.Format ("{0:f1}", score);
	}

	public void EndFirstPlayerBonus()
	{
		isShowingFirstPlayerBonus = false;
	}
}
