/*
 * Plays the reward sequence when the player receives a block from a treasure, using either a
 * level-up set passed in or one drawn for a rarity. Show stops the music, fills the panel with one
 * of three layouts and grows it out of the origin object. NormalAnimation then runs the timed
 * steps and finally shows the cancel button and enables input. Hide fades the panel and resumes
 * normal music. OnCompleteHide then deactivates the panel, advances the tutorial if it is waiting
 * on this step, and runs the finish callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BlockTreasurePanel : MonoBehaviour
{
	enum TreasureType
	{
		Normal,
		New,
		Levelup
	}
	
	[SerializeField] private Text levelText;
	[SerializeField] private Text nameText;
	[SerializeField] private Block mainBlock;
	[SerializeField] private Block preBlock;
	[SerializeField] private Block nextBlock;
	[SerializeField] private GameObject arrow;
	[SerializeField] private BlockProgressPanel blockProgress;
	[SerializeField] private GameObject levelUpIcon;
	[SerializeField] private GameObject newIcon;
	[SerializeField] private StarPanel starPanel;
	[SerializeField] private TreasureNumberPanel treasureNumberPanel;
	[SerializeField] private Image bg;
	[SerializeField] private GameObject mainPanel;
	[SerializeField] private BlockTreasureHeaderPanel blockTreasureHeaderPanel;
	[SerializeField] private GameObject mainOrigin;
	[SerializeField] private GameObject mainTarget;
	[SerializeField] private List<Text> allTexts;
	[SerializeField] private List<RawImage> allRawImages;
	[SerializeField] private List<Image> allImages;
	
	private bool touchable = true;
	/// <summary>
	/// Callback stored by Show and run by OnCompleteHide. A null value means nothing is run.
	/// </summary>
	private Action finishAction = null;
	private float showTime = 0.6f;
	private float initialScale = 0.2f;
	private float finalScale = 1.0f;
	private bool isBgNoAlpha = false;

	public void SetOrigin(GameObject origin)
	{
		mainOrigin = origin;
	}

	public void OnBgNoAlpha()
	{
		isBgNoAlpha = true;
		var color = bg.color;
		color.a = 100.0f / 255.0f;
		bg.color = color;
	}

	/// <summary>
	/// touchable stays false until NormalAnimation ends rather than when the grow ends, so the
	/// panel can't be closed mid-sequence. An unchanged level gives Normal, reaching level 1 gives
	/// New, and any other change gives Levelup.
	/// </summary>
	public void Show(BlockTreasureManager.BlockLevelupSet set, Action _finishAction = null)
	{
		touchable = false;
		finishAction = _finishAction;
		ZenneNixSoundManager.Instance().StopMusic();
		StartCoroutine(PlayTreasureMusic(set.after.cardType));
		BlockCardTypeInfo info = set.after;
		blockTreasureHeaderPanel.SetHeaderInfo(set.before.Level() != 0 ? set.before.Level() : 1, info.cardType);
		blockTreasureHeaderPanel.Show();
		starPanel.gameObject.SetActive(false);
		treasureNumberPanel.gameObject.SetActive(false);
		if (set.after.Level() == set.before.Level())
		{
			blockProgress.SetLevelUpInfo(set.before.GetLevelUpInfo());
			levelUpIcon.SetActive(false);
			newIcon.SetActive(false);
			mainBlock.gameObject.SetActive(true);
			mainBlock.SetType(info, true);
			mainBlock.NoDragType();
			mainBlock.SetNoColor();
			preBlock.gameObject.SetActive(false);
			nextBlock.gameObject.SetActive(false);
			arrow.SetActive(false);
			StartCoroutine(NormalAnimation(set, TreasureType.Normal));
		}
		else if (set.after.Level() == 1)
		{
			blockProgress.SetLevelUpInfo(0, BlockCardTypeInfo.LevelUpExp(1));
			levelUpIcon.SetActive(false);
			newIcon.SetActive(true);
			mainBlock.gameObject.SetActive(true);
			mainBlock.SetType(info, true);
			mainBlock.NoDragType();
			mainBlock.SetNoColor();
			preBlock.gameObject.SetActive(false);
			nextBlock.gameObject.SetActive(false);
			arrow.SetActive(false);
			StartCoroutine(NormalAnimation(set, TreasureType.New));
		}
		else
		{
			blockProgress.SetLevelUpInfo(set.before.GetLevelUpInfo());
			levelUpIcon.SetActive(true);
			newIcon.SetActive(false);
			mainBlock.gameObject.SetActive(false);
			preBlock.gameObject.SetActive(true);
			preBlock.SetType(set.before, true);
			preBlock.NoDragType();
			preBlock.SetNoColor();
			nextBlock.gameObject.SetActive(true);
			nextBlock.SetType(set.after, true);
			nextBlock.NoDragType();
			nextBlock.SetNoColor();
			float beforeScalingSize = BlockSizeUtility.ScalingSize(set.before);
			float afterScalingSize = BlockSizeUtility.ScalingSize(set.after);
			// Enlarges the new shape when it would draw smaller. For example, a before size of 1.2
			// and an after size of 0.6 give a factor of 2.0.
			if (afterScalingSize < beforeScalingSize)
			{
				nextBlock.ShapeScaling(beforeScalingSize / afterScalingSize);
			}
			arrow.SetActive(true);
			StartCoroutine(NormalAnimation(set, TreasureType.Levelup));
		}
		mainPanel.transform.position = mainOrigin.transform.position;
		mainPanel.transform.localScale = initialScale * Vector3.one;
		iTween.ScaleTo(mainPanel, iTween.Hash("x", finalScale, "y", finalScale, "time", showTime, "easeType", "easeOutExpo", "oncomplete", "OnCompleteScale", "oncompletetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", showTime, "onupdate", "SetAlpha"));
	}

	/// <summary>
	/// Advances the tutorial if it is at its first treasure step. Everything is set transparent so
	/// nothing flashes before the fade starts, then a level-up set of the given rarity is drawn and
	/// shown.
	/// </summary>
	public void Show(BlockType.RarityType rarityType = BlockType.RarityType.Normal, Action _finishAction = null)
	{
		if (!TutorialManager.Instance().IsTutorialFinish() && TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState1)
		{
			TutorialManager.Instance().NextState();
		}
		
		SetAlpha(0.0f);
		touchable = false;
		var set = BlockTreasureManager.Instance().Get(rarityType);
		Show(set, _finishAction);
	}

	IEnumerator PlayTreasureMusic(BlockType.CardType cardType)
	{
		// The 0.5 s wait starts the sound partway into the 0.6 s grow.
		yield return new WaitForSeconds(0.5f);
		var rarity = BlockType.BlockRarity(cardType);
		if (rarity == BlockType.RarityType.Normal)
		{
			ZenneNixSoundManager.Instance().PlayID22_TreasureLv1();
		}
		else if (rarity == BlockType.RarityType.Rare)
		{
			ZenneNixSoundManager.Instance().PlayID24_TreasureLv2();
		}
		else
		{
			ZenneNixSoundManager.Instance().PlayID23_TreasureLv3();
		}
	}
	
	/// <summary>
	/// Waits 0.6 s for the grow to finish, shows a card count if needed, plays the stars, waits 0.5
	/// s, then runs the progress and icon steps. Without a count, Normal enables input after 0.6 +
	/// 0.5 + 0.33 = 1.43 s, while New and Levelup do so after 1.76 s.
	/// </summary>
	IEnumerator NormalAnimation(BlockTreasureManager.BlockLevelupSet levelupSet, TreasureType type)
	{
		levelUpIcon.gameObject.SetActive(false);
		newIcon.gameObject.SetActive(false);
		yield return new WaitForSeconds(showTime);
		// Cards gained is the change in cardExp. For example, 7 - 4 = 3 shows the count panel,
		// while a single card skips it.
		int cardNumber = levelupSet.after.cardExp - levelupSet.before.cardExp;
		if (cardNumber >= 2)
		{
			treasureNumberPanel.gameObject.SetActive(true);
			treasureNumberPanel.Show(cardNumber);
			yield return new WaitForSeconds(treasureNumberPanel.ShowAnimationTime());
		}
		starPanel.gameObject.SetActive(true);
		// Stars come from the before card's rarity: Normal gives 1, Rare gives 2, and anything
		// else gives 3.
		var rarity = BlockType.BlockRarity(levelupSet.before.cardType);
		if (rarity == BlockType.RarityType.Normal)
		{
			starPanel.ShowStartAnimation(1);
		}
		else if (rarity == BlockType.RarityType.Rare)
		{
			starPanel.ShowStartAnimation(2);
		}
		else
		{
			starPanel.ShowStartAnimation(3);
		}
		
		yield return new WaitForSeconds(0.5f);
		if (type != TreasureType.New)
		{
			blockProgress.ShowLevelUpAnimation(levelupSet);
			yield return new WaitForSeconds(0.33f);
		}
		if (type == TreasureType.New)
		{
			blockTreasureHeaderPanel.ShowNewIcon();
			yield return new WaitForSeconds(0.33f);
		}
		else if (type == TreasureType.Levelup)
		{
			blockTreasureHeaderPanel.ShowLevelUpIcon();
			yield return new WaitForSeconds(0.33f);
			blockTreasureHeaderPanel.SetHeaderInfo(levelupSet.after.Level(), levelupSet.after.cardType);
		}
		if (type == TreasureType.New)
		{
			blockProgress.ShowLevelUpAnimation(levelupSet);
			yield return new WaitForSeconds(0.33f);
		}
		// The header's Show collapsed this button, so it grows in only now, as input is enabled.
		blockTreasureHeaderPanel.ShowCancelButton();
		touchable = true;
	}

	void OnCompleteScale()
	{
		isBgNoAlpha = false;
	}

	/// <summary>
	/// Position follows scale: at 0.6 the blend is (0.6 - 0.2) / 0.8 = 0.5, halfway from origin to
	/// target. Only the backdrop alpha is capped, at 100/255.
	/// </summary>
	void SetAlpha(float alpha)
	{
		float scale = mainPanel.transform.localScale.x;
		float blend = (scale - initialScale) / (finalScale - initialScale);
		mainPanel.transform.position = Vector3.Lerp(mainOrigin.transform.position, mainTarget.transform.position, blend);
		if (!isBgNoAlpha)
		{
			var color = bg.color;
			color.a = alpha * 100.0f / 255.0f;
			bg.color = color;
		}
		foreach (var text in allTexts)
		{
			var color = text.color;
			color.a = alpha;
			text.color = color;
		}

		foreach (var rawImage in allRawImages)
		{
			var color = rawImage.color;
			color.a = alpha;
			rawImage.color = color;
		}

		foreach (var image in allImages)
		{
			var color = image.color;
			color.a = alpha;
			image.color = color;
		}
		mainBlock.SetAlpha(alpha);
		preBlock.SetAlpha(alpha);
		nextBlock.SetAlpha(alpha);
	}

	public void CancelButtonClicked()
	{
		if (!touchable)
		{
			return;
		}
		ZenneNixSoundManager.Instance().PlaySoundClick();
		Hide();
	}

	/// <summary>
	/// Shrinks and fades the panel over 0.2 s and restores the normal music that Show stopped.
	/// </summary>
	public void Hide()
	{
		if (!touchable)
		{
			return;
		}
		touchable = false;
		float time = 0.2f;
		iTween.ScaleTo(mainPanel, iTween.Hash("x", initialScale, "y", initialScale, "time", time, "oncomplete", "OnCompleteHide", "oncompletetarget", gameObject));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", time, "onupdate", "SetAlpha"));
		ZenneNixSoundManager.Instance().PlayNormalMusic();
	}

	/// <summary>
	/// The panel is deactivated first, then the tutorial advances if it is at its second treasure
	/// step, then the callback runs.
	/// </summary>
	void OnCompleteHide()
	{
		gameObject.SetActive(false);
		if (!TutorialManager.Instance().IsTutorialFinish() && TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState2)
		{
			TutorialManager.Instance().NextState();
		}
		if (finishAction != null)
		{
			finishAction();
		}
	}
}
