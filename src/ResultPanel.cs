/*
 * Shows the end-of-battle screen and settles its rewards. One of four entry points (time-up,
 * disconnection, resignation and normal finish) works out victory or defeat from player 1's side.
 * It then sets the banner and score labels and logs the outcome to Firebase Analytics with black's
 * score first. Each entry point then calls Rating, which records the result, reserves treasure,
 * pays coins, changes the rating and sets isWin. ResultAnimation must run after an entry point,
 * because it reads isWin for the delayed win or lose sound. It then chains the panel's scale
 * animation, a one-second pause, a move to animationTarget and finally OnCompleteMove, which opens
 * at most one promotional panel and may show an interstitial ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ResultPanel : MonoBehaviour
{

    [SerializeField]
    private Transform animationOrigin;
    [SerializeField]
    private Transform animationTarget;
    [SerializeField]
    private MainResultPanel mainResultPanel;
    [SerializeField]
    private GameObject subResultPanel;
    [SerializeField]
    private RawImage winImage;
    [SerializeField]
    private RawImage loseImage;
    [SerializeField]
    private Text player1Text;
    [SerializeField]
    private Text player2Text;
    [SerializeField]
    private Image player1Image;
    [SerializeField]
    private Image player2Image;
    [SerializeField]
    private Text player1Name;
    [SerializeField]
    private Text player2Name;
    [SerializeField]
    private Texture2D greenScoreTexture;
    [SerializeField]
    private Texture2D pinkScoreTexture;
    [SerializeField]
    private Text blackPerformanceText;
    [SerializeField]
    private Text whitePerformanceText;
    [SerializeField]
    private Text connectText;
    [SerializeField]
    private Text coin1Text;
    [SerializeField]
    private Text coin2Text;
    [SerializeField]
    private Text coin3Text;
    [SerializeField]
    private Text coin4Text;
    [SerializeField]
    private Text rankingText;

    [SerializeField]
    private Text giveUpText;
    [SerializeField]
    private Text connectUpText;
    [SerializeField]
    private Text timeUpText;

    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private Button retryButton;
    [SerializeField]
    private Button tutorialNextButton;

    [SerializeField]
    private ItemPanel itemPanel;

    [SerializeField]
    private ReviewPanel reviewPanel;

    [SerializeField]
    private MovieAdPanel movieAdPanel;

    [SerializeField]
    private SocialSharePanel socialSharePanel;

    [SerializeField]
    private SalePanel salePanel;

    [SerializeField]
    private RawImage treasureImage;
    [SerializeField]
    private Text treasureFullText;

    [SerializeField]
    private RawImage tutorialTreasure1Image;
    [SerializeField]
    private Text tutorialTreasure1Text;
    [SerializeField]
    private RawImage tutorialTreasure2Image;
    [SerializeField]
    private Text tutorialTreasure2Text;

    [SerializeField]
    private Text treasureText;

    [SerializeField]
    private Text flagText;

    /// <summary>
    /// Set only by Rating and read by ResultAnimation; it stays false until a result has been set.
    /// </summary>
    private bool isWin;

    private void TouchableButton(bool isTouchable)
    {
    }

    /// <summary>
    /// The body ignores canRetry: every caller ends with the next and retry buttons hidden and only
    /// the tutorial next button shown.
    /// </summary>
    private void SetNextProccessButton(bool canRetry)
    {
        nextButton.gameObject.SetActive(false);
        retryButton.gameObject.SetActive(false);
        tutorialNextButton.gameObject.SetActive(true);
    }

    private void CommonProccess()
    {
        // Every result entry point runs this first, so the item panel that RetryButtonClicked
        // opens is closed when a new result appears.
        itemPanel.gameObject.SetActive(false);
    }

    public void SetTimeUpResult(bool blackTimeup, float player1Score, float player2Score, int player1Flag, int player2Flag)
    {
        CommonProccess();
        TouchableButton(false);
        // Defeat is only a starting value; every branch below overwrites it.
        RecordManager.ResultType result = RecordManager.ResultType.Defeat;

        giveUpText.gameObject.SetActive(false);
        timeUpText.gameObject.SetActive(true);
        connectUpText.gameObject.SetActive(false);
        // Time-up hides both score labels, unlike the other three result types, which show them.
        player1Text.gameObject.SetActive(false);
        player2Text.gameObject.SetActive(false);
        // The side whose clock ran out loses. For example, with player 1 white and blackTimeup
        // true, the result is Victory.
        if (GameManager.Instance().Player1.IsBlack) // 1が黒
        {
            if (blackTimeup) // 黒が時間切れ
            {
                result = RecordManager.ResultType.Defeat;
            }
            else // 白が時間切れ
            {
                result = RecordManager.ResultType.Victory;
            }
        }
        else // 1が白
        {
            if (blackTimeup) // 黒が時間切れ
            {
                result = RecordManager.ResultType.Victory;
            }
            else // 白が時間切れ
            {
                result = RecordManager.ResultType.Defeat;
            }
        }

        // These flags only feed the analytics event; they do not change the result.
        bool is_cpu = GameManager.Instance().Player2.thinkType == PlayerType.ThinkType.CPU;
        bool is_friend = GameManager.Instance().isFriendBattle;
        // The analytics call takes black's score before white's, so the two scores are swapped
        // when player 1 plays white, while the win flag stays player 1's.
        if (GameManager.Instance().Player1.IsBlack)
        {
            FirebaseAnalyticsLogger.Result(result == RecordManager.ResultType.Victory, FirebaseAnalyticsLogger.ResultType.TimeUp, player1Score, player2Score, is_cpu, is_friend);
        }
        else
        {
            FirebaseAnalyticsLogger.Result(result == RecordManager.ResultType.Victory, FirebaseAnalyticsLogger.ResultType.TimeUp, player2Score, player1Score, is_cpu, is_friend);
        }

        // Only a time-up winner passes score and flags on; a loser passes zeros, so Rating pays no
        // cell or flag coins and reserves crown treasure with zeros.
        if (result == RecordManager.ResultType.Victory)
        {
            Rating(result, player1Score, player1Flag);
        }
        else
        {
            Rating(result, 0, 0);
        }
    }

    // コネクション切断
    public void SetConnectionUpResult(bool blackConnectionup, float player1Score, float player2Score, int player1Flag, int player2Flag)
    {
        CommonProccess();
        TouchableButton(false);
        RecordManager.ResultType result = RecordManager.ResultType.Defeat;

        giveUpText.gameObject.SetActive(false);
        connectUpText.gameObject.SetActive(true);
        timeUpText.gameObject.SetActive(false);
        player1Text.gameObject.SetActive(true);
        player2Text.gameObject.SetActive(true);

        bool isBlack = GameManager.Instance().Player1.IsBlack;
        if (isBlack) // 1が黒
        {
            // The side that lost its connection loses, using the same side mapping as the time-up
            // case.
            if (blackConnectionup)
            {
                result = RecordManager.ResultType.Defeat;
            }
            else
            {
                result = RecordManager.ResultType.Victory;
            }
        }
        else // 1が白
        {
            if (blackConnectionup)
            {
                result = RecordManager.ResultType.Victory;
            }
            else
            {
                result = RecordManager.ResultType.Defeat;
            }
        }
        // Only the winner's score is displayed and the other label reads 0. For example, with
        // player 1 black and black disconnecting, the result is Defeat, player1Text shows 0 and
        // player2Text shows player2Score.
        float p1Score = (result != RecordManager.ResultType.Defeat) ? player1Score : 0;
        float p2Score = (result == RecordManager.ResultType.Defeat) ? player2Score : 0;
        player1Text.text = p1Score.ToString();
        player2Text.text = p2Score.ToString();

        bool is_cpu = GameManager.Instance().Player2.thinkType == PlayerType.ThinkType.CPU;
        bool is_friend = GameManager.Instance().isFriendBattle;
        if (GameManager.Instance().Player1.IsBlack)
        {
            FirebaseAnalyticsLogger.Result(result == RecordManager.ResultType.Victory, FirebaseAnalyticsLogger.ResultType.ConnectLoss, player1Score, player2Score, is_cpu, is_friend);
        }
        else
        {
            FirebaseAnalyticsLogger.Result(result == RecordManager.ResultType.Victory, FirebaseAnalyticsLogger.ResultType.ConnectLoss, player2Score, player1Score, is_cpu, is_friend);
        }
        // As with time-up, a disconnection loss hands zeros to Rating, so that player earns no
        // score-based coins.
        if (result == RecordManager.ResultType.Victory)
        {
            Rating(result, player1Score, player1Flag);
        }
        else
        {
            Rating(result, 0, 0);
        }
    }

    // ギブアップ　
    public void SetGiveUpResult(bool blackGiveup, float player1Score, float player2Score, int player1Flag, int player2Flag)
    {
        CommonProccess();
        TouchableButton(false);
        RecordManager.ResultType result = RecordManager.ResultType.Defeat;

        giveUpText.gameObject.SetActive(true);
        timeUpText.gameObject.SetActive(false);
        connectUpText.gameObject.SetActive(false);
        player1Text.gameObject.SetActive(true);
        player2Text.gameObject.SetActive(true);

        bool isBlack = GameManager.Instance().Player1.IsBlack;
        if (isBlack) // 1が黒
        {
            // The side that resigned loses, with black and white mapped to player 1 and player 2
            // as in the other cases.
            if (blackGiveup)
            {
                result = RecordManager.ResultType.Defeat;
            }
            else
            {
                result = RecordManager.ResultType.Victory;
            }
        }
        else // 1が白
        {
            if (blackGiveup)
            {
                result = RecordManager.ResultType.Victory;
            }
            else
            {
                result = RecordManager.ResultType.Defeat;
            }
        }
        // Resignation scores add the 3.5 komi for the black side, as GameRecordCreator.SetResult
        // does: with player 1 black and winning on a score of 30, the screen shows 33.5, while
        // the rating and coins use the raw score.
        float p1Score = (result != RecordManager.ResultType.Defeat) ? (player1Score + ((!isBlack) ? 0.0f : 3.5f)) : 0;
        float p2Score = (result == RecordManager.ResultType.Defeat) ? (player2Score + ((!isBlack) ? 3.5f : 0.0f)) : 0;
        player1Text.text = p1Score.ToString();
        player2Text.text = p2Score.ToString();


        bool is_cpu = GameManager.Instance().Player2.thinkType == PlayerType.ThinkType.CPU;
        bool is_friend = GameManager.Instance().isFriendBattle;
        if (GameManager.Instance().Player1.IsBlack)
        {
            FirebaseAnalyticsLogger.Result(result == RecordManager.ResultType.Victory, FirebaseAnalyticsLogger.ResultType.GiveUp, player1Score, player2Score, is_cpu, is_friend);
        }
        else
        {
            FirebaseAnalyticsLogger.Result(result == RecordManager.ResultType.Victory, FirebaseAnalyticsLogger.ResultType.GiveUp, player2Score, player1Score, is_cpu, is_friend);
        }
        // Unlike the time-up and disconnection cases, the raw player1Score and flag go to Rating
        // even on defeat, so a resigning player still earns cell and flag coins.
        Rating(result, player1Score, player1Flag);
    }

    // 試合終了
    public void SetResult(float player1Score, float player2Score, int player1Flag, int player2Flag)
    {
        CommonProccess();
        // Only the normal finish tells the tutorial that the battle has ended.
        TutorialManager.Instance().FinishBattle();

        TouchableButton(false);

        Debug.Log("player1 : " + player1Score + ", player2 : " + player2Score + ", player1isblack : " + GameManager.Instance().playerSetting.Player1IsBlack());
        RecordManager.ResultType result = RecordManager.ResultType.Defeat;

        giveUpText.gameObject.SetActive(false);
        timeUpText.gameObject.SetActive(false);
        connectUpText.gameObject.SetActive(false);
        player1Text.gameObject.SetActive(true);
        player2Text.gameObject.SetActive(true);
        // A tie matches neither comparison and keeps the starting Defeat, so 32 to 32 counts as a
        // loss for player 1.
        if (player1Score > player2Score)
        {
            result = RecordManager.ResultType.Victory;
        }
        if (player2Score > player1Score)
        {
            result = RecordManager.ResultType.Defeat;
        }
        player1Text.text = player1Score.ToString();
        player2Text.text = player2Score.ToString();

        bool is_cpu = GameManager.Instance().Player2.thinkType == PlayerType.ThinkType.CPU;
        bool is_friend = GameManager.Instance().isFriendBattle;
        if (GameManager.Instance().Player1.IsBlack)
        {
            FirebaseAnalyticsLogger.Result(result == RecordManager.ResultType.Victory, FirebaseAnalyticsLogger.ResultType.Finish, player1Score, player2Score, is_cpu, is_friend);
        }
        else
        {
            FirebaseAnalyticsLogger.Result(result == RecordManager.ResultType.Victory, FirebaseAnalyticsLogger.ResultType.Finish, player2Score, player1Score, is_cpu, is_friend);
        }
        // Score and flags always reach Rating here, whether player 1 won or lost.
        Rating(result, player1Score, player1Flag);
    }

    public void Initialize()
    {
        subResultPanel.SetActive(false);
    }

    public void ResultAnimation()
    {
        // The panel is reset to animationOrigin because NextAnimation moves it by the
        // origin-to-target offset, so it ends on animationTarget only from this start point.
        mainResultPanel.transform.position = animationOrigin.position;
        subResultPanel.SetActive(false);

        mainResultPanel.ResultAnimation(() => {
            this.OnCompleteScale();
        });
        // This runs alongside the scale animation, and the win or lose sound plays 1.5 seconds
        // later using isWin as it stands at this call.
        StartCoroutine(this.ResultSound(isWin));
    }

    private void OnCompleteScale()
    {
        Debug.Log("OnCompleteScale");
        StartCoroutine(this.NextAnimation());
    }

    private IEnumerator NextAnimation()
    {
        yield return new WaitForSeconds(1.0f);

        // MoveBy is relative, so the offset is the gap between the two anchors, not the distance
        // from the panel's current position.
        Vector3 move = animationTarget.position - animationOrigin.position;
        // iTween calls OnCompleteMove by name on this game object, so renaming that method stops
        // the rest of the sequence without any compile error.
        iTween.MoveBy(mainResultPanel.gameObject, iTween.Hash("x", move.x, "y", move.y, "easeType", "easeInOutExpo", "time", 1.5f, "space", "world", "oncomplete", "OnCompleteMove", "oncompletetarget", this.gameObject));
    }

    private void OnCompleteMove()
    {
        StartCoroutine(ResultSound2());

        subResultPanel.SetActive(true);

        bool showInterstitial = true;

        // At most one panel opens, in this priority: sale, review, social share, then movie ad.
        // Only the review panel blocks the interstitial.
        if (salePanel.ShouldShowPanel())
        {
            salePanel.Show(SaleManager.Instance().ShouldBuyType());
        }
        else if (ReviewPanel.ShouldShowReviewPanel())
        {
            showInterstitial = false;
            reviewPanel.Show();
        }
        else if (SocialSharePanel.ShouldShowPanel())
        {
            socialSharePanel.Show();
        }
        else if (MovieAdPanel.ShouldShowPanel())
        {
            movieAdPanel.Show();
        }

        // A player with fewer than five total victories never gets an interstitial from this
        // screen.
        if ( RecordManager.Instance().TotalVictoryNumber() < 5 ) showInterstitial = false;
        
        if (AppLovin.HasPreloadedInterstitial() && showInterstitial && NoAdsManager.Instance().IsShouldShowAds())
        {
            
            // When every condition holds, an ad shows on about one result in five (Random.value
            // below 0.2), and the next one is preloaded right after it is shown.
            if ( UnityEngine.Random.value < 0.2f ) {
                AppLovin.ShowInterstitial();
                AppLovin.PreloadInterstitial();
            }
        }
        else if (!AppLovin.HasPreloadedInterstitial())
        {
            // Loading starts only when nothing is preloaded; a ready ad that the random draw
            // skipped is kept for a later result.
            AppLovin.PreloadInterstitial();
        }
    }

    private IEnumerator ResultSound2()
    {
        // Plays 0.2 seconds after the panel stops moving, while the sub panel and any promotional
        // panel are already visible.
        yield return new WaitForSeconds(0.2f);

        ZenneNixSoundManager.Instance().PlayID5Result();
        GC.Collect();
    }

    private IEnumerator ResultSound(bool win)
    {
        yield return new WaitForSeconds(1.5f);

        // The value is taken at coroutine start, so a later change to isWin does not change the
        // sound that plays.
        if (win)
        {
            ZenneNixSoundManager.Instance().PlayID20Win();
        }
        else
        {
            ZenneNixSoundManager.Instance().PlayID6Lose();
        }
    }

    /// <summary>
    /// Settles the battle for player 1: selfScore and selfFlag feed the stored record, crown
    /// treasure and coins, while result picks the treasure, images and rating change.
    /// </summary>
    private void Rating(RecordManager.ResultType result, float selfScore, int selfFlag)
    {
        ZenneNixSoundManager.Instance().StopMusic();

        // Player1
        if (GameManager.Instance().playerSetting.Player1IsBlack())
        {
            // 緑色スコア
            player1Image.sprite = Sprite.Create(greenScoreTexture, new Rect(0, 0, greenScoreTexture.width, greenScoreTexture.height), Vector2.zero);
            //ピンクスコア
            player2Image.sprite = Sprite.Create(pinkScoreTexture, new Rect(0, 0, pinkScoreTexture.width, pinkScoreTexture.height), Vector2.zero);
            // Black is always drawn in green and white in pink, whichever player holds that
            // colour.
            player1Text.color = ColorUtility.GreenColor();
            player2Text.color = ColorUtility.PinkColor();
        }
        else
        {
            player1Image.sprite = Sprite.Create(pinkScoreTexture, new Rect(0, 0, pinkScoreTexture.width, pinkScoreTexture.height), Vector2.zero);
            player2Image.sprite = Sprite.Create(greenScoreTexture, new Rect(0, 0, greenScoreTexture.width, greenScoreTexture.height), Vector2.zero);
            player1Text.color = ColorUtility.PinkColor();
            player2Text.color = ColorUtility.GreenColor();
        }
        // Player 1 is always labelled YOU, and the opponent's name comes from the player setting.
        player1Name.text = "YOU";
        player2Name.text = GameManager.Instance().playerSetting.GetName(false);
        // A friend battle records only the result against the friend's Firebase ID; other battles
        // store colour, result, flags and score.
        if (GameManager.Instance().isFriendBattle)
        {
            string friend = GameManager.Instance().friendBattleIds.friendFirebaseId;
            RecordManager.Instance().SetFriendBattleResult(result, friend);
        }
        else
        {
            if (GameManager.Instance().playerSetting.Player1IsBlack())
            {
                RecordManager.Instance().SetResult(true, result, selfFlag, selfScore);
            }
            else
            {
                RecordManager.Instance().SetResult(false, result, selfFlag, selfScore);
            }
        }

        // Every treasure element is hidden first, so only the branch below decides which ones
        // show.
        tutorialTreasure1Image.gameObject.SetActive(false);
        tutorialTreasure1Text.gameObject.SetActive(false);
        tutorialTreasure2Image.gameObject.SetActive(false);
        tutorialTreasure2Text.gameObject.SetActive(false);

        treasureImage.gameObject.SetActive(false);
        treasureFullText.gameObject.SetActive(false);
        treasureText.gameObject.SetActive(false);

        if (!GameManager.Instance().isFriendBattle)
        {
            // Crown treasure is reserved on wins and losses alike, outside friend battles, using
            // the score cut to an int, so 33.5 becomes 33.
            CrownTreasureManager.Instance().Reserve((int)selfScore, selfFlag);
        }
        if (!GameManager.Instance().isFriendBattle && result == RecordManager.ResultType.Victory)
        {
            SetNextProccessButton(false);
            // Before the tutorial is finished, a win shows both tutorial boxes instead of
            // reserving a regular box.
            if (!TutorialManager.Instance().IsTutorialFinish())
            {
                tutorialTreasure1Image.texture = TreasureBoxManager.Instance().ClosedTreasureTexture(TreasureType.Type.Tutorial1);
                tutorialTreasure2Image.texture = TreasureBoxManager.Instance().ClosedTreasureTexture(TreasureType.Type.Tutorial2);
                tutorialTreasure1Text.text = TreasureBoxManager.Instance().TreasureText(TreasureType.Type.Tutorial1);
                tutorialTreasure2Text.text = TreasureBoxManager.Instance().TreasureText(TreasureType.Type.Tutorial2);
                tutorialTreasure1Image.gameObject.SetActive(true);
                tutorialTreasure1Text.gameObject.SetActive(true);
                tutorialTreasure2Image.gameObject.SetActive(true);
                tutorialTreasure2Text.gameObject.SetActive(true);
            }
            else
            {
                // An untimed battle always adds a box and skips the CanReservation check that the
                // regular path uses.
                if (NoLimitTimeBattleManager.Instance().IsNoLimitTimeBattle(true))
                {
                    var type = TreasureBoxReservationManager.Instance().AddNoLimitTimeModeReservationBox();

                    treasureImage.texture = TreasureBoxManager.Instance().ClosedTreasureTexture(type); ;
                    treasureImage.gameObject.SetActive(true);
                    treasureFullText.gameObject.SetActive(false);
                    treasureText.text = TreasureBoxManager.Instance().TreasureText(type);
                    treasureText.gameObject.SetActive(true);
                }
                else
                {
                    if (TreasureBoxReservationManager.Instance().CanReservation())
                    {
                        TreasureType.Type type = TreasureBoxReservationManager.Instance().AddReservationBox();

                        treasureImage.texture = TreasureBoxManager.Instance().ClosedTreasureTexture(type); ;
                        treasureImage.gameObject.SetActive(true);
                        treasureFullText.gameObject.SetActive(false);
                        treasureText.text = TreasureBoxManager.Instance().TreasureText(type);
                        treasureText.gameObject.SetActive(true);
                    }
                    else
                    {
                        // When no reservation slot is free, only the full notice shows and no box
                        // is added.
                        treasureImage.gameObject.SetActive(false);
                        treasureFullText.gameObject.SetActive(true);
                        treasureText.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            treasureImage.gameObject.SetActive(false);
            treasureFullText.gameObject.SetActive(false);
            treasureText.gameObject.SetActive(false);

            if (GameManager.Instance().isFriendBattle)
            {
                SetNextProccessButton(false);
            }
            else
            {
                SetNextProccessButton(true);
            }
        }

        // isWin is set here, which is why ResultAnimation has to come after a result entry point.
        if (result == RecordManager.ResultType.Victory)
        {
            isWin = true;
            winImage.gameObject.SetActive(true);
            loseImage.gameObject.SetActive(false);
        }
        else
        {
            isWin = false;
            winImage.gameObject.SetActive(false);
            loseImage.gameObject.SetActive(true);
        }

        int victoryBonus = 0;
        if (result == RecordManager.ResultType.Victory && !GameManager.Instance().isFriendBattle)
        {
            victoryBonus = VictoryBonusUtility.VictoryBonus();
            coin3Text.text = CoinManager.Instance().GetCoin().ToString("N0") + " (+" + VictoryBonusUtility.Bonus + ")";
        }
        else
        {
            coin3Text.text = CoinManager.Instance().GetCoin().ToString("N0");
        }
        // A friend battle pays no cell or flag coins and, through the check above, no victory
        // bonus. For example, a normal win with selfScore 30.0, selfFlag 4 and a bonus of 10 adds
        // 30 + 4 + 10 = 44 coins.
        int cellCoin = GameManager.Instance().isFriendBattle ? 0 : (int)selfScore;
        int flagCoin = GameManager.Instance().isFriendBattle ? 0 : selfFlag;
        int totalCoin = cellCoin + flagCoin + victoryBonus;
        CoinManager.Instance().AddCoin(totalCoin);
        // PadRight(3) pads each number to three characters, so 7 becomes "7  " and the labels line
        // up for values below 1000.
        coin1Text.text = ScriptLocalization.VICTORY_COIN + " " + victoryBonus.ToString().PadRight(3);
        coin2Text.text = ScriptLocalization.CELL_COIN + " " + cellCoin.ToString().PadRight(3);
        coin3Text.text = ScriptLocalization.FLAG_COIN + " " + flagCoin.ToString().PadRight(3);
        coin4Text.text = ScriptLocalization.TOTAL_COIN + " " + totalCoin.ToString().PadRight(3);
        // Both ratings are read from the GameManager players and go only to RatingCalculator; the
        // value shown afterwards comes from RatingManager.
        int opponentRating = GameManager.Instance().Player2.Rating;
        int myRating = GameManager.Instance().Player1.Rating;


        flagText.text = selfFlag.ToString("N0");

        // A friend battle leaves the rating untouched and only displays the current value.
        if (GameManager.Instance().isFriendBattle)
        {
            rankingText.text = RatingManager.Instance().GetRating().ToString("N0");
        }
        else if (result == RecordManager.ResultType.Victory)
        {
            int victoryRating = RatingCalculator.CalcVictoryRating(myRating, opponentRating);
            RatingManager.Instance().UpRating(victoryRating);
            rankingText.text = RatingManager.Instance().GetRating().ToString("N0") + " (+" + victoryRating + ")";
        }
        else
        {
            // A defeat also goes through UpRating with the calculator's amount, which is shown
            // without an added plus sign.
            int defeatRating = RatingCalculator.CalcDefeatRating(myRating, opponentRating);
            RatingManager.Instance().UpRating(defeatRating);
            rankingText.text = RatingManager.Instance().GetRating().ToString("N0") + "("+ defeatRating + ")";
        }
    }

    public IEnumerator Transition()
    {
        // Calls TouchableButton(true) one second after the coroutine is started by its caller.
        yield return new WaitForSeconds(1.0f);

        TouchableButton(true);

    }



    public void NextButtonClicked()
    {
    }

    /// <summary>
    /// Each share button plays the click sound, logs the share with ResultPanel as its source and
    /// then calls SocialUtility.
    /// </summary>
    public void FacebookButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        FirebaseAnalyticsLogger.FacebookShare("ResultPanel");
        SocialUtility.FacebookShare();
    }

    public void TwitterButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        FirebaseAnalyticsLogger.TwitterShare("ResultPanel");
        SocialUtility.TwitterShare();
    }

    public void LineButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        FirebaseAnalyticsLogger.LineShare("ResultPanel");
        // This button calls the invite action rather than a share.
        SocialUtility.LineInvite();
    }

    public void CloseButtonClicked()
    {
        if (!TutorialManager.Instance().IsTutorialFinish())
        {
            if (RecordManager.Instance().TotalVictoryNumber() == 0) // レコードを見て、初回なら始めに戻る
            {
                // With no victory recorded yet, both tutorial managers are reset and the tutorial
                // starts over; otherwise the tutorial advances one state.
                TutorialManager.Instance().Reset();
                TutorialBattleManager.Instance().Reset();
                TutorialManager.Instance().StartTutorial();
            }
            else {
                TutorialManager.Instance().NextState();
            }

        }

        // Every close, in or out of the tutorial, returns to TopBattle mode with normal music.
        ModeManager.Instance().SetMode(ModeManager.Mode.TopBattle);
        ZenneNixSoundManager.Instance().PlayNormalMusic();
        ZenneNixSoundManager.Instance().PlaySoundClick();
    }

    public void RetryButtonClicked()
    {
        ZenneNixSoundManager.Instance().StopMusic();
        ZenneNixSoundManager.Instance().PlaySoundClick();
        // Retry stops the music, picks a CPU level and opens the item panel, which CommonProccess
        // hides again when the next result arrives.
        CPULevel.Type level = CPULevelUtility.SelectCPULevelType();
        itemPanel.Show(level);
    }
}
