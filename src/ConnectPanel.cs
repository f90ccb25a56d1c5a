/*
 * Drives the matchmaking screen from the start of a search until an opponent is found or the
 * search ends. StartConnect shows the searching state and starts a 15-second timeout that Update
 * checks. OnConnectedMaster stops that timeout, fills in both players, fades in the VS image and
 * both ConnectProfilePanel sides, takes the entry coins and logs the battle start. Back is reached
 * by the timeout or the back button; it cancels the game, returns to the friend or top battle mode
 * and cancels the coin charge. Ready resets each ConnectProfilePanel, and ShowFadeInAnimation
 * colours it green or pink.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;

public class ConnectProfilePanel : MonoBehaviour
{
	[SerializeField]
	private Image backgroundImage;
	[SerializeField]
	private Image profileOutline;
	[SerializeField]
	private Image profileImage;
	[SerializeField]
	private Image torophyImage;
	[SerializeField]
	private Text ratingText;
	[SerializeField]
	private Text nameText;

	public bool isPlayer1;
	public bool isGreen;

	/// <summary>
	/// Player 1's side starts fully visible on gray, while player 2's contents are hidden on white
	/// until the fade-in. Stopping iTween first keeps a running fade from overwriting this state.
	/// </summary>
	public void Ready()
	{
		iTween.Stop(gameObject);

		if (isPlayer1)
		{
			SetAlpha(1);
			backgroundImage.color = ColorUtility.GrayColor();
		}
		else
		{
			SetAlpha(0);
			backgroundImage.color = UnityEngine.Color.white;
		}
	}

	public void ShowFadeInAnimation(bool _isGreen)
	{
		isGreen = _isGreen;

		if (!isPlayer1)
		{
			SetAlpha(0);
		}

		var time = 1f;
		// Tweens a value from 0 to 1 over one second. iTween calls SetValue by name on each step,
		// so renaming SetValue stops the animation.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", time, "onupdate", "SetValue"));
	}

	private void SetValue(float alpha)
	{
		if (!isPlayer1)
		{
			SetAlpha(alpha);
		}

		// The background moves from the side's start colour toward green or pink. At alpha 0.5 it
		// sits halfway between them.
		var startColor = isPlayer1 ? ColorUtility.GrayColor() : UnityEngine.Color.white;
		var sideColor = isGreen ? ColorUtility.GreenColor() : ColorUtility.PinkColor();
		backgroundImage.color = UnityEngine.Color.Lerp(startColor, sideColor, alpha);
	}

	private void SetBgAlpha(float alpha)
	{
		SetAlpha(backgroundImage, alpha);
	}

	private void SetAlpha(float alpha)
	{
		SetAlpha(torophyImage, alpha);
		SetAlpha(profileOutline, alpha);
		SetAlpha(profileImage, alpha);
		SetAlpha(ratingText, alpha);
		SetAlpha(nameText, alpha);
	}

	private void SetAlpha(Text text, float alpha)
	{
		var color = text.color;
		color.a = alpha;
		text.color = color;
	}

	private void SetAlpha(Image image, float alpha)
	{
		var color = image.color;
		color.a = alpha;
		image.color = color;
	}
}

public class ConnectPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject onConnectingPanel;
	[SerializeField]
	private GameObject onFriendConnectingPanel;
	[SerializeField]
	private Text onConnectText;
	[SerializeField]
	private Text onConnect2Text;
	[SerializeField]
	private Text messageText;
	[SerializeField]
	private Text enemyText;
	[SerializeField]
	private Button backButton;
	[SerializeField]
	private Text connectedText;
	[SerializeField]
	private Image selfImage;
	[SerializeField]
	private Image enemyImage;
	[SerializeField]
	private Text selfRating;
	[SerializeField]
	private Text enemyRating;
	[SerializeField]
	private Image vsImage;
	[SerializeField]
	private ConnectProfilePanel player1Panel;
	[SerializeField]
	private ConnectProfilePanel player2Panel;
	[SerializeField]
	private Text friendMessage;

	private bool isFriendBattle;
	private bool isConnecting;
	/// <summary>
	/// Reset to MaxValue whenever the search ends.
	/// </summary>
	private DateTime startConnectTime = DateTime.MaxValue;

	private void Update()
	{
		if(isConnecting)
		{
			// After more than 15 seconds without a connection, the search is abandoned. The flags
			// are cleared first so Back runs only once.
			if ((DateTime.Now - startConnectTime).TotalSeconds > 15)
			{
				isConnecting = false;
				startConnectTime = DateTime.MaxValue;
				Back();
			}

		}
	}

	public void StartConnect(bool _isFriendBattle)
	{
		isFriendBattle = _isFriendBattle;

		// Random and friend searches use different waiting panels. Only the friend search shows a
		// back button.
		onConnectingPanel.SetActive(!isFriendBattle);
		onFriendConnectingPanel.gameObject.SetActive(isFriendBattle);
		
		backButton.gameObject.SetActive(isFriendBattle);
		friendMessage.gameObject.SetActive(isFriendBattle);

		onConnect2Text.gameObject.SetActive(false);
		messageText.gameObject.SetActive(false);

		var profile = UserInfoManager.Instance().profileBigImageTexture;
		// The sprite covers the whole texture, with its pivot at the bottom-left corner.
		selfImage.sprite = Sprite.Create(profile, new Rect(0, 0, profile.width, profile.height), Vector2.zero);
		// N0 prints the rating with no decimals and with group separators, for example 1,500 for
		// 1500 in an English culture.
		selfRating.text = RatingManager.Instance().GetRating().ToString("N0");
		vsImage.gameObject.SetActive(false);

		player1Panel.Ready();
		player2Panel.Ready();

		startConnectTime = DateTime.Now;
		isConnecting = true;
	}

	private void SetVSImage(float alpha)
	{
		var color = vsImage.color;
		color.a = alpha;
		vsImage.color = color;
	}

	private IEnumerator ShowVSImage()
	{
		// Waits one second, then fades the VS image in over half a second through SetVSImage,
		// which iTween calls by name.
		yield return new WaitForSeconds(1);

		var time = 0.5f;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", time, "onupdate", "SetVSImage"));
	}

	public void OnConnectedMaster(bool isBlack, bool isCPU)
	{
		isConnecting = false;
		startConnectTime = DateTime.MaxValue;

		onConnectingPanel.SetActive(false);
		onFriendConnectingPanel.SetActive(false);
		friendMessage.gameObject.SetActive(false);

		// Alpha is set to zero before the image is activated, so it doesn't show at full opacity
		// during the one-second wait.
		SetVSImage(0);
		vsImage.gameObject.SetActive(true);
		StartCoroutine(ShowVSImage());

		if (isBlack)
		{
			messageText.text = ScriptLocalization.CONNECT_BLACK;
		}
		else
		{
			messageText.text = ScriptLocalization.CONNECT_WHITE;
		}
		messageText.gameObject.SetActive(true);

		enemyText.text = GameManager.Instance().playerSetting.GetName(false);
		enemyRating.text = GameManager.Instance().playerSetting.GetPlayer(false).Rating.ToString("N0");

		// Exactly one side is green: player 1's panel when isBlack is true, and player 2's panel
		// otherwise.
		player1Panel.ShowFadeInAnimation(isBlack);
		player2Panel.ShowFadeInAnimation(!isBlack);

		selfImage.gameObject.SetActive(true);

		var player1ProfileTexture = BattleProfileManager.Instance().GetProfileImage(true);
		var player2ProfileTexture = BattleProfileManager.Instance().GetProfileImage(false);

		// The self image slot always gets the black player's texture, and the enemy slot gets the
		// other player's.
		if (GameManager.Instance().playerSetting.Player1IsBlack())
		{
			selfImage.sprite = Sprite.Create(player1ProfileTexture, new Rect(0, 0, player1ProfileTexture.width, player1ProfileTexture.height), Vector2.zero);
			enemyImage.sprite = Sprite.Create(player2ProfileTexture, new Rect(0, 0, player2ProfileTexture.width, player2ProfileTexture.height), Vector2.zero);
		}
		else
		{
			selfImage.sprite = Sprite.Create(player2ProfileTexture, new Rect(0, 0, player2ProfileTexture.width, player2ProfileTexture.height), Vector2.zero);
			enemyImage.sprite = Sprite.Create(player1ProfileTexture, new Rect(0, 0, player1ProfileTexture.width, player1ProfileTexture.height), Vector2.zero);
		}
		// The entry fee is taken only once a match is found. Back cancels the charge if the search
		// ends instead.
		backButton.gameObject.SetActive(false);
		ZenneNixSoundManager.Instance().PlayBattleMusic();

		//使用料を徴収
		CoinManager.Instance().ConsumeUseCoinTemplate();

		// Logs whether each of the three items is enabled for this battle.
		var itemSet = ItemManager.Instance().GetItemSet();
		FirebaseAnalyticsLogger.StartBattle(isCPU, isFriendBattle,
			itemSet.IsItemEnable(ItemType.Type.VisibilityEnemyBlock),
			itemSet.IsItemEnable(ItemType.Type.VisibilityNextBlock),
			itemSet.IsItemEnable(ItemType.Type.IncreaseSkillNumber)
			);
	}

	/// <summary>
	/// Used by both the timeout and the back button.
	/// </summary>
	private void Back()
	{
		ZenneNixSoundManager.Instance().PlayNormalMusic();
		PhotonBattleManager.Instance().CancelGame();
		if (isFriendBattle)
		{
			ModeManager.Instance().SetMode(ModeManager.Mode.Friend);
		}
		else
		{
			ModeManager.Instance().SetMode(ModeManager.Mode.TopBattle);
		}

		//使用料の徴収をキャンセルする
		CoinManager.Instance().CancelUseCoinTemplate();
	}

	public void OnBackButtonClicked()
	{
		ZenneNixSoundManager.Instance().PlaySoundClick();
		Back();
	}
}
