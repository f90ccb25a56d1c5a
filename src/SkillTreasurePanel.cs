/*
 * Shows the result of opening a skill treasure as a popup. Show gets a level-up set or is given
 * one, fills in the header, description and shape, and picks Normal, New or Levelup from the
 * before/after levels. Two tweens scale the main panel up and drive SetAlpha, which fades the
 * listed texts and images and moves the panel from origin toward target. NormalAnimation plays the
 * reveal steps in order and then allows touch again. Hide reverses the tweens, and OnCompleteHide
 * deactivates the object and runs the finish callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkillTreasurePanel : MonoBehaviour
{
	[SerializeField]
	private SkillTreasureHeaderPanel skillTreasureHeaderPanel = null;
	[SerializeField]
	private SkillShape skillShape = null;
	[SerializeField]
	private Text skillDescription = null;
	[SerializeField]
	private SkillProgressPanel skillProgress = null;
	[SerializeField]
	private Text levelUpText = null;
	[SerializeField]
	private GameObject levelUpIcon = null;
	[SerializeField]
	private GameObject newIcon = null;

	[SerializeField]
	private StarPanel starPanel = null;
	[SerializeField]
	private TreasureNumberPanel treasureNumberPanel = null;
	
	[SerializeField]
	private Image bg = null;
	[SerializeField]
	private GameObject mainPanel = null;
	[SerializeField]
	private GameObject mainOrigin = null;
	[SerializeField]
	private GameObject mainTarget = null;

	[SerializeField]
	private List<Text> allTexts = null;
	[SerializeField]
	private List<RawImage> allRawImages = null;
	[SerializeField]
	private List<Image> allImages = null;

	/// <summary>
	/// Picks the reveal sequence NormalAnimation plays: same level, first acquisition (before level
	/// 0), or a level gained.
	/// </summary>
	private enum TreasureType {
		Normal,
		New,
		Levelup
	}
	private Action finishAction = null;

	/// <summary>
	/// Replaces the point the panel grows from and shrinks back to; Show and SetAlpha read it.
	/// </summary>
	public void SetOrigin(GameObject origin) {
		this.mainOrigin = origin;
	}

	/// <summary>
	/// While true, SetAlpha leaves the background alpha at the fixed 100/255 set here instead of
	/// fading it; OnCompleteScale clears the flag when the grow tween ends.
	/// </summary>
	private bool isBgNoAlpha = false;
	public void OnBgNoAlpha() {
		this.isBgNoAlpha = true;
		var color = this.bg.color;
		color.a = 100f / 255f;
		this.bg.color = color;
	}

	/// <summary>
	/// Blocks CancelButtonClicked and Hide from the start of Show until NormalAnimation ends, and
	/// again once hiding starts.
	/// </summary>
	private bool touchable = true;

	/// <summary>
	/// Sets the length of the grow and fade-in tweens and the wait before NormalAnimation's steps
	/// begin.
	/// </summary>
	private float showTime = 0.6f;
	private float initialScale = 0.2f;
	private float finalScale = 1f;

	public void Show(SkillTreasureManager.SkillLevelupSet set, Action _finishAction = null) {
		this.touchable = false;
		this.finishAction = _finishAction;
		
		ZenneNixSoundManager.Instance().StopMusic();
		StartCoroutine(PlayTreasureMusic(set.after.type));

		var type = set.after.type;
	
		// The header shows the previous level, or 1 for a skill that was not owned (before level
		// 0).
		this.skillTreasureHeaderPanel.SetHeaderInfo(set.before.Level()!=0? set.before.Level(): 1 , type);
		this.skillTreasureHeaderPanel.Show(false);
		
		this.skillDescription.text = SkillType.SkillDescription(type);
		
		this.skillShape.SetSkillType(type);
		this.skillShape.NoDragType();
		this.skillShape.SetNoColor(type);
		
		Debug.Log("before : "+set.before.exp + ", level" + set.before.Level() + "  after : " + set.after.exp+", level" + set.after.Level());

		this.treasureNumberPanel.gameObject.SetActive(false);
		
		// For example, before 2 and after 2 gives Normal; before 0 and after 1 gives New, with
		// progress from 0 toward Skill.LevelUpExp(1); before 2 and after 3 gives Levelup.
		if(set.after.Level() == set.before.Level()) {
			this.skillProgress.SetLevelUpInfo(set.before.GetLevelUpInfo());
			StartCoroutine(NormalAnimation(set, TreasureType.Normal));
		}
		else if(set.before.Level() == 0) {
			this.skillProgress.SetLevelUpInfo(0, Skill.LevelUpExp(1));
			StartCoroutine(NormalAnimation(set, TreasureType.New));
		}
		else {
			this.skillProgress.SetLevelUpInfo(set.before.GetLevelUpInfo());
			StartCoroutine(NormalAnimation(set, TreasureType.Levelup));
		}
		
		this.starPanel.gameObject.SetActive(false);



		// The panel starts at the origin at 0.2 scale; SetAlpha then works out its position from
		// the current scale.
		this.mainPanel.transform.position = this.mainOrigin.transform.position;
		this.mainPanel.transform.localScale = (this.initialScale)*Vector3.one;

		iTween.ScaleTo(this.mainPanel, iTween.Hash("x", this.finalScale, "y", this.finalScale, "time", this.showTime, "easeType", "easeOutExpo", "oncomplete", "OnCompleteScale", "oncompletetarget", gameObject));
	
		// Runs SetAlpha from 0 to 1 over the same time, so fade and movement follow the scale
		// tween.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", this.showTime, "onupdate", "SetAlpha"));
	
	}
	
	public void Show(SkillType.RarityType rarityType = SkillType.RarityType.Normal, Action _finishAction = null) {
		
		if (!TutorialManager.Instance ().IsTutorialFinish ()) {
			if (TutorialManager.Instance ().tutorialState == TutorialManager.TutorialState.SkillTreasureState1) {
				TutorialManager.Instance ().NextState ();
			}
		}

		this.SetAlpha(0f);

		this.touchable = false;
		var set = SkillTreasureManager.Instance().Get(rarityType);
		this.Show(set, _finishAction);
	}


	/// <summary>
	/// Waits half a second, then plays the jingle for the skill's rarity; any rarity other than
	/// Normal or Rare uses the third track.
	/// </summary>
	IEnumerator PlayTreasureMusic(SkillType.Type skillType) {
		yield return new WaitForSeconds(0.5f);
		SkillType.RarityType rarity = SkillType.SkillRarity(skillType);
		if(rarity == SkillType.RarityType.Normal) {
			ZenneNixSoundManager.Instance().PlayID22_TreasureLv1();
		} 
		else if(rarity == SkillType.RarityType.Rare) {
			ZenneNixSoundManager.Instance().PlayID24_TreasureLv2();
		} 
		else {
			ZenneNixSoundManager.Instance().PlayID23_TreasureLv3();
		}
	}

		

	private IEnumerator NormalAnimation(SkillTreasureManager.SkillLevelupSet levelupSet, TreasureType type) {
		this.levelUpIcon.gameObject.SetActive(false);
		this.newIcon.gameObject.SetActive(false);

		yield return new WaitForSeconds(this.showTime);

		// The exp gained counts the cards drawn; the counter shows only for 2 or more, e.g. 5 - 2
		// = 3 shows 3.
		var cardNumber = levelupSet.after.exp - levelupSet.before.exp;
		if(cardNumber >= 2) {
			this.treasureNumberPanel.gameObject.SetActive(true);
			this.treasureNumberPanel.Show(cardNumber);
			yield return new WaitForSeconds(this.treasureNumberPanel.ShowAnimationTime());
		}
		
		this.starPanel.gameObject.SetActive(true);
		
		var rarity = SkillType.SkillRarity(levelupSet.after.type);
		
		// The star count follows rarity: Normal 1, Rare 2, any other 3.
		if(rarity == SkillType.RarityType.Normal) {
			this.starPanel.ShowStartAnimation(1);	
		}
		else if(rarity == SkillType.RarityType.Rare) {
			this.starPanel.ShowStartAnimation(2);	
		}
		else {
			this.starPanel.ShowStartAnimation(3);	
		}
		yield return new WaitForSeconds(0.5f);
	
		// A new skill shows its icon before the progress animation; other types show progress
		// first, and Levelup then moves the header to the new level after its icon.
		if(type != TreasureType.New) {
			this.skillProgress.ShowLevelUpAnimation(levelupSet);
			yield return new WaitForSeconds(0.33f);
		}
			
		if(type == TreasureType.New) {
			this.skillTreasureHeaderPanel.ShowNewIcon();
			yield return new WaitForSeconds(0.33f);
		}
		else if(type == TreasureType.Levelup) {
			this.skillTreasureHeaderPanel.ShowLevelUpIcon();
			yield return new WaitForSeconds(0.33f);
			
			this.skillTreasureHeaderPanel.SetHeaderInfo(levelupSet.after.Level(), levelupSet.after.type);
		}

		if(type == TreasureType.New) {
			this.skillProgress.ShowLevelUpAnimation(levelupSet);
			yield return new WaitForSeconds(0.33f);
		}

		this.skillTreasureHeaderPanel.ShowCancelButton();
		this.touchable = true;
	}

	void OnCompleteScale() {
		this.isBgNoAlpha = false;
	}

	private void SetAlpha(float alpha) {



		// rate maps scale to 0..1: scale 0.6 gives (0.6-0.2)/(1-0.2) = 0.5, so the panel sits
		// halfway between origin and target; while hiding it moves back toward the origin.
		var scale = this.mainPanel.transform.localScale.x;
		var rate = (scale - this.initialScale) / (this.finalScale - this.initialScale);
		this.mainPanel.transform.position = Vector3.Lerp(this.mainOrigin.transform.position, mainTarget.transform.position, rate);

		if(!this.isBgNoAlpha) {
			var color = bg.color;
			// The background peaks at 100/255 alpha, not full opacity.
			color.a = alpha * 100f / 255f;
			bg.color = color;
		}

		foreach(var text in this.allTexts) {
			var textColor = text.color;
			textColor.a = alpha;
			text.color = textColor;
		}
		
		foreach(var rawImage in this.allRawImages) {
			var rawImageColor = rawImage.color;
			rawImageColor.a = alpha;
			rawImage.color = rawImageColor;
		}

		foreach(var image in this.allImages) {
			var imageColor = image.color;
			imageColor.a = alpha;
			image.color = imageColor;
		}

		this.skillShape.SetAlpha(alpha);
	}
	
	public void CancelButtonClicked() {
		if(!this.touchable) {
			return;
		}
		ZenneNixSoundManager.Instance().PlaySoundClick();
		this.Hide();
	}
	/// <summary>
	/// Does nothing while animating or already hiding, so the hide tweens start once.
	/// </summary>
	public void Hide() {
		if(!this.touchable) {
			return;
		}

		this.touchable = false;
		var time = 0.2f;
		iTween.ScaleTo(this.mainPanel, iTween.Hash("x", this.initialScale, "y", this.initialScale, "time", time, "oncomplete", "OnCompleteHide", "oncompletetarget", gameObject));
		
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", time, "onupdate", "SetAlpha"));

		ZenneNixSoundManager.Instance().PlayNormalMusic();
	}

	/// <summary>
	/// The finish callback runs last, after deactivation and any tutorial step.
	/// </summary>
	private void OnCompleteHide() {
		this.gameObject.SetActive(false);



		if (!TutorialManager.Instance ().IsTutorialFinish ()) {
			if (TutorialManager.Instance ().tutorialState == TutorialManager.TutorialState.SkillTreasureState2) {
				TutorialManager.Instance ().NextState ();
			}
		}

		if(this.finishAction != null) {
			this.finishAction();
		}
	}
}
