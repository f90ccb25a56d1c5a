/*
 * Runs the pre-battle item selection panel. Show builds a fresh ItemSet and syncs the three item
 * buttons to it. It then grows and fades the panel in from an origin object, which is the friend's
 * origin in friend battles. Each item toggle reserves the total item cost through CoinManager's
 * template calls, and the toggle is reverted if the player's coins cannot cover it. The battle
 * button passes the CPU level, friend IDs and item set to the game managers and switches to
 * Connect mode. Cancel releases the reservation and plays the shrink-and-fade Hide animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemPanel : MonoBehaviour {

	[SerializeField] ItemButton visibilityEnemyBlockButton;
	[SerializeField] ItemButton increaseSkillNumberButton;
	[SerializeField] ItemButton visibilityNextBlockButton;

	[SerializeField] CannotPlayFriendBattlePanel cannotPlayFriendBattlePanel;
	[SerializeField] FriendProfilePanel friendProfilePanel;
	[SerializeField] GuidePanel guidePanel;

	/// <summary>
	/// Replaced with a new ItemSet on every Show, so selections from an earlier opening do not
	/// carry over.
	/// </summary>
	public ItemSet itemSet;
	UserFriend friendInfo;
	CPULevel.Type cpuLevel;

	/// <summary>
	/// Set before Show and SetUserFriendInfo, because it picks the origin object, the start scale,
	/// the guide type and the battle checks.
	/// </summary>
	public bool isFriendBattle = false;

	[SerializeField] GameObject mainPanel;
	[SerializeField] GameObject origin;
	[SerializeField] GameObject friendOrigin;
	[SerializeField] GameObject target;
	[SerializeField] Image bg;
	[SerializeField] List<Text> allTexts;
	[SerializeField] List<RawImage> allRawImages;
	[SerializeField] List<Image> allImages;
	/// <summary>
	/// Scales are relative to finalScale 1; SetAlpha turns the current x scale into a 0–1 progress
	/// value.
	/// </summary>
	float showTime = 0.4f;
	Vector3 initialScale = new Vector3(0.2f, 0.1f);
	Vector3 initialFriendScale = new Vector3(0.1f, 0.1f);
	float finalScale = 1f;

	[SerializeField] FinishNoLimitTimeBattlePanel finishNoLimitTimeBattlePanel;
	[SerializeField] Button battleButton;

	void Update()
	{
		// Polled every frame so the button follows the connection manager's CanBattle state
		// without any event wiring.
		battleButton.interactable = PhotonConnectManager. Instance (). CanBattle();
	}

	public void Hide()
	{
		float animationTime = 0.2f;
		iTween.ScaleTo(mainPanel, iTween.Hash("x", InitialScale().x, "y", InitialScale().y, "time", animationTime));
		// The fade tween's oncomplete deactivates the panel; both tweens run for the same 0.2s so
		// scale and fade end together.
		iTween.ValueTo(gameObject,iTween.Hash("from", 1f, "to", 0f, "time" , animationTime, "onupdate", "SetAlpha", "oncomplete", "OnCompleteHide", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Also used as the tween onupdate callback, so it moves the panel as well as fading it.
	/// Position comes from the current scale: with initialScale.x 0.2 and a scale of 0.6, progress
	/// is (0.6-0.2)/(1-0.2) = 0.5, halfway from origin to target.
	/// </summary>
	void SetAlpha(float alpha)
	{
		Vector3 scale = mainPanel.transform.localScale;
		float currentScale = scale.x;
		float progress = (currentScale - InitialScale().x) / (finalScale - InitialScale().x);

		mainPanel.transform.position = Vector3.Lerp(Origin().transform.position, target.transform.position, progress);

		Color bgColor = bg.color;
		// The background tops out at 100/255 opacity even at full alpha, while texts and images
		// reach full opacity.
		bgColor.a = alpha * 100f / 255f;
		bg.color = bgColor;

		foreach(Text text in allTexts)
		{
			Color color = text.color;
			color.a = alpha;
			text.color = color;
		}

		foreach(RawImage image in allRawImages)
		{
			Color color = image.color;
			color.a = alpha;
			image.color = color;
		}

		foreach(Image image in allImages)
		{
			Color color = image.color;
			color.a = alpha;
			image.color = color;
		}
	}

	void OnCompleteHide()
	{
		gameObject.SetActive(false);
	}

	public void SetUserFriendInfo(UserFriend _friendInfo, GameObject _friendOrigin)
	{
		friendInfo = _friendInfo;
		// The profile panel is only filled if isFriendBattle is already true when this is called.
		if(isFriendBattle)
		{
			friendProfilePanel.SetFriendInfo(_friendInfo);
		}
		friendOrigin = _friendOrigin;
	}

	Vector3 InitialScale()
	{
		if(isFriendBattle)
		{
			return initialFriendScale;
		}
		return initialScale;
	}

	GameObject Origin()
	{
		if(isFriendBattle)
		{
			return friendOrigin;
		}
		return origin;
	}

	/// <summary>
	/// Stops repeated cancel taps from starting more Hide animations; Show clears it.
	/// </summary>
	bool isOnClosed = false;

	public void Show(CPULevel.Type _cpuLevel)
	{
		isOnClosed = false;
		cpuLevel = _cpuLevel;

		itemSet = new ItemSet();

		visibilityEnemyBlockButton.SetEnable(itemSet.IsItemEnable(ItemType.Type.VisibilityEnemyBlock));
		increaseSkillNumberButton.SetEnable(itemSet.IsItemEnable(ItemType.Type.IncreaseSkillNumber));
		visibilityNextBlockButton.SetEnable(itemSet.IsItemEnable(ItemType.Type.VisibilityNextBlock));

		gameObject.SetActive(true);

		// SetAlpha places the panel from its old scale, so the position and scale are set
		// explicitly just after.
		SetAlpha(0);
		mainPanel.transform.position = Origin().transform.position;
		mainPanel.transform.localScale = InitialScale();
		iTween.ScaleTo(mainPanel, iTween.Hash("x", finalScale, "y", finalScale, "time", showTime, "easeType", "easeOutExpo"));
		iTween.ValueTo(gameObject,iTween.Hash("from", 0f, "to", 1f, "time" , showTime, "onupdate", "SetAlpha"));
	}

	public void VisibilityEnemyBlockButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

		// Toggle, drop the previous reservation, check the new total against the coin balance,
		// then reserve again. With 100 coins and a total of 120 after enabling, the item is
		// switched back off and the lower total is reserved.
		bool enable = itemSet.IsItemEnable(ItemType.Type.VisibilityEnemyBlock);
		itemSet.ItemEnable(ItemType.Type.VisibilityEnemyBlock, !enable);
		CoinManager.Instance().CancelUseCoinTemplate();
		if(CoinManager.Instance().GetCoin() >= itemSet.TotalCoin())
		{
		}
		else
		{
			itemSet.ItemEnable(ItemType.Type.VisibilityEnemyBlock, false);
		}
		CoinManager.Instance().UseCoinTemplate(itemSet.TotalCoin());
		visibilityEnemyBlockButton.SetEnable(itemSet.IsItemEnable(ItemType.Type.VisibilityEnemyBlock));
	}

	public void IncreaseSkillNumberButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

		bool enable = itemSet.IsItemEnable(ItemType.Type.IncreaseSkillNumber);
		itemSet.ItemEnable(ItemType.Type.IncreaseSkillNumber, !enable);
		CoinManager.Instance().CancelUseCoinTemplate();
		if(CoinManager.Instance().GetCoin() >= itemSet.TotalCoin())
		{
		}
		else
		{
			itemSet.ItemEnable(ItemType.Type.IncreaseSkillNumber, false);
		}
		CoinManager.Instance().UseCoinTemplate(itemSet.TotalCoin());

		increaseSkillNumberButton.SetEnable(itemSet.IsItemEnable(ItemType.Type.IncreaseSkillNumber));
	}

	public void VisibilityNextBlockButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();

		bool enable = itemSet.IsItemEnable(ItemType.Type.VisibilityNextBlock);
		itemSet.ItemEnable(ItemType.Type.VisibilityNextBlock, !enable);
		CoinManager.Instance().CancelUseCoinTemplate();
		if(CoinManager.Instance().GetCoin() >= itemSet.TotalCoin())
		{
		}
		else
		{
			itemSet.ItemEnable(ItemType.Type.VisibilityNextBlock, false);
		}
		CoinManager.Instance().UseCoinTemplate(itemSet.TotalCoin());
		visibilityNextBlockButton.SetEnable(itemSet.IsItemEnable(ItemType.Type.VisibilityNextBlock));
	}

	public void BattleButtonClicked()
	{
		// Friend battles are refused while the no-limit-time battle is active, and the explanation
		// panel is shown instead.
		if(isFriendBattle && NoLimitTimeBattleManager.Instance().IsNoLimitTimeBattle(false))
		{
			ZenneNixSoundManager.Instance().PlaySoundClick();
			cannotPlayFriendBattlePanel.Show();
			return;
		}

		// Shows the end-of-no-limit-battle notice once for non-friend battles and records that it
		// was shown; the next click goes on to the battle.
		if(NoLimitTimeBattleManager.Instance().ShouldNotifyToUserAboutEndNoLimitTimeBattle() && !isFriendBattle)
		{
			ZenneNixSoundManager.Instance().PlaySoundClick();
			finishNoLimitTimeBattlePanel.Show();
			NoLimitTimeBattleManager.Instance().NotifyToUserAboutEndNoLimitTimeBattle();
			return;
		}

		ZenneNixSoundManager.Instance().StopMusic();
		ZenneNixSoundManager.Instance().PlayID8BattleButton();
		GameManager.Instance().cpuLevel = cpuLevel;
		GameManager.Instance().isFriendBattle = isFriendBattle;

		if(isFriendBattle)
		{
			GameManager.Instance().friendBattleIds = new GameManager.FriendBattleIDs(FirebaseLogin.CurrentUserId(), friendInfo.firebaseId);
		}
		// The coin template reserved by the toggles is left in place here, unlike
		// CancelButtonClicked, which cancels it.
		ItemManager.Instance().SetItemSet(itemSet);
		BattleTimeManager.Instance().Initialize();
		ModeManager.Instance().SetMode(ModeManager.Mode.Connect);

		gameObject.SetActive(false);
	}
	public void CancelButtonClicked()
	{
		if(isOnClosed)
		{
			return;
		}

		isOnClosed = true;
		
		ZenneNixSoundManager.Instance().PlaySoundClick();
		CoinManager.Instance().CancelUseCoinTemplate();
		Hide();
	}

	public void GuideButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();
		
		if(isFriendBattle)
		{
			guidePanel.SetGuideType(GuidePanel.GuideType.Friend);
		}
		else
		{
			guidePanel.SetGuideType(GuidePanel.GuideType.Item);
		}
		guidePanel.gameObject.SetActive(true);
		guidePanel.Show();
	}
}
