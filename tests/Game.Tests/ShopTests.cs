/*
 * Exercises the shop and what follows a match through the game's own panels and managers.
 * PastTutorialWithCoins writes saved prefs and rebuilds the scene so each test starts from a known
 * coin and win count. StartCpuBattle signs in a guest and starts a CPU battle, and LoseAMatch or
 * WinAMatch end it. AfterTheResult then seeds UnityEngine.Random through SeedDraws, so the game's
 * after-match draws pick the panel a test expects. Purchases stay unpaid until a test sets
 * StoreStandIn.AnswerPaid.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Coin packs, sale packs, rewarded videos, daily offers, chests and what follows a match, through the
// shop's own panels; the store stand-in answers unpaid unless a test sets it paid.
public class ShopTests : GameTest
{
    // A player past the tutorial with these coins (saved), rebuilt as the start loads it.
    private void PastTutorialWithCoins(int coins, int wins = 0)
    {
        // The tutorial flag and coin count go into saved prefs; the game reads them only when the
        // scene is rebuilt below.
        ObscuredPrefs.SetBool("TutorialFinishKey", true);
        ObscuredPrefs.SetInt("CoinNumberKey", coins);
        // With wins at 0 the victory keys are not written.
        if (wins > 0)
        {
            ObscuredPrefs.SetInt("BlackVictoryKey", wins);
            ObscuredPrefs.SetInt("NoLimitTimeBattleKey", 1);
        }
        // Saved before the rebuild so the new scene's managers load these values; Reset, Build and
        // one Step then bring the scene up as at launch.
        PlayerPrefs.Save();
        PlayerLoop.Reset();
        SceneBuilder.Build();
        PlayerLoop.Step();
    }

    private static int Coins()
    {
        return CoinManager.Instance().GetCoin();
    }

    private bool Shown<T>() where T : Component
    {
        return Find<T>().gameObject.activeInHierarchy;
    }

    // Seeds UnityEngine.Random so that its next draws pass the given checks, in order.
    private static void SeedDraws(params Func<float, bool>[] draws)
    {
        // Tries seeds 0, 1, 2 and on until each check in order accepts the next Random.value; e.g.
        // checks (v < 0.2, v >= 0.5) need a seed whose first value is under 0.2 and second at
        // least 0.5. With no checks, seed 0 is taken at once.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (draws.All(d => d(UnityEngine.Random.value)))
            {
                // Re-seeded because the checks used up the draws; the game's next Random.value
                // calls then return those same values in order.
                UnityEngine.Random.InitState(seed);
                return;
            }
        }
    }

    // Signs in as a guest, starts a CPU battle and gives it up (a loss: no straight victory); the
    // after-match draws are seeded as the result screen comes up, then its panels are awaited.
    private void LoseAMatch(params Func<float, bool>[] draws)
    {
        StartCpuBattle();
        Run("tap GamePanel.GiveUpButtonClicked");
        AfterTheResult(draws);
    }

    private void AfterTheResult(Func<float, bool>[] draws)
    {
        // Seeding only makes sense once the result screen is up, so the mode is checked first.
        Assert.Equal(ModeManager.Mode.Result, ModeManager.Instance().GetMode());
        SeedDraws(draws);
        // The log up to here is taken, so later log checks see only what follows the result
        // screen.
        TakeLog();
        // subResultPanel is private to ResultPanel, so it is read by reflection; its turning
        // active marks the move to the after-match panels.
        GameObject next = (GameObject)typeof(ResultPanel).GetField("subResultPanel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Find<ResultPanel>());
        Assert.True(WaitUntil(() => next.activeSelf, 10), "the result screen did not move on");
        // The extra half second lets those panels come up before the caller checks them.
        Wait(0.5f);
    }

    private void StartCpuBattle(params string[] itemButtons)
    {
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Tester");
        Run("tap Login3Panel.OKButtonClicked");
        // The sign-in must finish within 5 s and the purchase manager must be ready within 2 s
        // after that.
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 5), "the guest sign-in failed");
        Assert.True(WaitUntil(() => PurchaseManager.Instance().IsInitialized(), 2));
        Run("tap TopPanel.BattleButtonClicked");
        // Item buttons are tapped before the battle button, and each item is paid from the coins;
        // the enemy-block item costs 1 in the test below.
        foreach (string button in itemButtons)
        {
            Run("tap ItemPanel." + button);
        }
        Run("tap ItemPanel.BattleButtonClicked");
        // Both the mode and a game state other than NoGame are needed, since the mode can switch
        // before the game begins.
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Game
            && GameManager.Instance().gameState != GameManager.GameState.NoGame, 15), "the CPU battle did not start");
    }

    // As LoseAMatch, but the CPU's clock runs out (a win); the player moves first when black.
    private void WinAMatch(params Func<float, bool>[] draws)
    {
        StartCpuBattle();
        WinByTheCpuClock();
        AfterTheResult(draws);
    }

    private void BuyCoinPack(int index)
    {
        Assert.True(WaitUntil(() => PurchaseManager.Instance().IsInitialized(), 2));
        // The tap runs on the player loop through OnLoop; index 0 is the first coin pack.
        OnLoop(() => Find<CoinPurchasePanel>().PurchaseButtonClicked(index));
        Wait(0.2f);
    }

    // The enemy-block item (1 coin) shows the CPU's three boxes; without the next-block item neither
    // side's next box shows its block.
    [Fact]
    public void EnemyBlockItemShowsTheCpuBlocksButNoNextBlock()
    {
        PastTutorialWithCoins(5);
        StartCpuBattle("VisibilityEnemyBlockButtonClicked");
        // 5 coins less the item's 1.
        Assert.Equal(4, Coins());
        foreach (string player in new[] { "Player1", "Player2" })
        {
            string shown = Run("show " + player);
            // Splitting on the marker gives one piece more than there are markers, so 3
            // BlockGroups give 4 pieces.
            Assert.Equal(3, shown.Split("[BlockGroup").Length - 1);
            // Everything from NextBlockBox on must hold no BlockGroup; if NextBlockBox were
            // absent, Substring would throw and fail the test.
            Assert.DoesNotContain("[BlockGroup", shown.Substring(shown.IndexOf("NextBlockBox")));
        }
    }

    [Fact]
    public void CoinPackWithStoreUnpaidShowsFailureAndAddsNothing()
    {
        // The store answers unpaid here, so the count must not move and ads stay on, while the
        // alert shows its failure text and can be dismissed.
        int coins = CoinManager.Instance().GetCoin();
        BuyCoinPack(0);
        Assert.Equal(coins, CoinManager.Instance().GetCoin());
        Assert.True(NoAdsManager.Instance().IsShouldShowAds());
        Assert.True(Find<PurhcaseAlertPanel>().IsPossibleOK());
        Assert.Contains("failedText", Run("show PurhcaseAlertPanel"));
    }

    [Fact]
    public void CoinPackPaidAddsItsCoinsAndStopsAds()
    {
        // Set before the tap, so the store answers this purchase as paid.
        StoreStandIn.AnswerPaid = true;
        int coins = CoinManager.Instance().GetCoin();
        BuyCoinPack(1);
        // Pack index 1 is worth PurchaseMeta.CoinNumber(2), and a paid pack also turns ads off.
        Assert.Equal(coins + PurchaseMeta.CoinNumber(2), CoinManager.Instance().GetCoin());
        Assert.False(NoAdsManager.Instance().IsShouldShowAds());
    }

    [Fact]
    public void RewardedVideoAddsCoinsAndStartsCoolDown()
    {
        int coins = CoinManager.Instance().GetCoin();
        OnLoop(() => Find<CoinPurchasePanel>().MovieButtonClicked());
        Wait(0.2f);
        // The rewarded video is worth PurchaseMeta.CoinNumber(0).
        Assert.Equal(coins + PurchaseMeta.CoinNumber(0), CoinManager.Instance().GetCoin());
        Assert.False(AdsTimeManager.Instance().IsAdsShownable());

        // A second tap during the cool-down adds nothing.
        OnLoop(() => Find<CoinPurchasePanel>().MovieButtonClicked());
        Wait(0.2f);
        Assert.Equal(coins + PurchaseMeta.CoinNumber(0), CoinManager.Instance().GetCoin());
    }

    [Fact]
    public void DailyOfferBoughtWithEnoughCoinsAddsTheCardAndTooFewOpensTheCoinPopup()
    {
        // With 150 coins, the first offer costs 100 and leaves 50, too few for the second.
        PastTutorialWithCoins(150);
        Run("tap FooterPanel.ShopButtonClicked");
        ShopSkillBlockManager offers = ShopSkillBlockManager.Instance();
        // Exactly one of the three offers is a skill, and the third offer's panel shows 1,000
        // coins.
        Assert.Single(Enumerable.Range(0, 3), i => !offers.GetItem(i).isBlock);
        Assert.Contains("coinText text=\"1,000\"", Run("show ShopBlockSkillPanel2"));

        ShopBlockSkill first = offers.GetItem(0);
        // A Func reads the value fresh each time: a block offer grows the block card's cardExp, a
        // skill offer the skill's exp.
        Func<int> exp = () => first.isBlock ? BlockCollectionManager.Instance().GetBlock(first.blockType).cardExp : SkillCollectionManager.Instance().GetSkill(first.skillType).exp;
        int before = exp();
        Run("tap ShopBlockSkillPanel.ButtonClicked");
        Wait(0.8f);
        Run(first.isBlock ? "tap BlockPurchasePanel.PurchaseButtonClicked" : "tap SkillPurchasePanel.PurchaseButtonClicked");
        Assert.Equal(50, Coins());
        Assert.Equal(before + 1, exp());
        Assert.Equal(1, offers.GetItem(0).purchasedNumber);
        // After one purchase, the first offer's price reads 200.
        Assert.Contains("coinText text=\"200\"", Run("show ShopBlockSkillPanel0"));

        // Waits out the purchase animation before cancelling; ShopBlockSkillPanel#2 is then offer
        // 1.
        Wait(1.2f);
        Run(first.isBlock ? "tap BlockPurchasePanel.CancelButtonClicked" : "tap SkillPurchasePanel.CancelButtonClicked");
        Wait(0.4f);
        ShopBlockSkill second = offers.GetItem(1);
        Run("tap ShopBlockSkillPanel#2.ButtonClicked");
        Wait(0.8f);
        Run(second.isBlock ? "tap BlockPurchasePanel.PurchaseButtonClicked" : "tap SkillPurchasePanel.PurchaseButtonClicked");
        // With 50 coins the buy is refused: the coin popup opens and nothing is spent or counted.
        Assert.True(Shown<CoinPurchasePopup>());
        Assert.Equal(50, Coins());
        Assert.Equal(0, offers.GetItem(1).purchasedNumber);
    }

    [Fact]
    public void DailyOffersPastTheirMidnightAreRenewedUntilTheNextMidnight()
    {
        PastTutorialWithCoins(150);
        // Offer 0 is bought once, then the expiry is set to this day's midnight, so the rebuilt
        // scene finds the offers already expired.
        OnLoop(() => ShopSkillBlockManager.Instance().Purchased(0));
        ObscuredPrefs.SetString("ShopSkillBlockManager.ExpiredDateKey", DateTime.Today.ToBinary().ToString());
        PlayerPrefs.Save();
        PlayerLoop.Reset();
        SceneBuilder.Build();
        PlayerLoop.Step();
        Run("tap FooterPanel.ShopButtonClicked");

        // Renewed offers start unbought, and the time left ends at the next midnight, within 5 s.
        Assert.Equal(0, ShopSkillBlockManager.Instance().GetItem(0).purchasedNumber);
        Assert.Equal(DateTime.Today.AddDays(1), DateTime.Now + ShopSkillBlockManager.Instance().GetLeftTime(), TimeSpan.FromSeconds(5));
        Assert.Contains("TRANS4 CARD EXCHANGE PRE", Run("show ShopBlockSkillLeftTimePanel"));
    }

    [Fact]
    public void ChestBoughtForCoinsTakesItsPriceAndOpensTooFewOpensTheCoinPopup()
    {
        // 50 coins is too few for the third chest and enough for the first, which costs 10 (50 to
        // 40).
        PastTutorialWithCoins(50);
        Run("tap FooterPanel.ShopButtonClicked");

        Run("tap ShopTreasureBoxPanel#3.ButtonClicked");
        Wait(0.4f);
        Run("tap ConfirmTreasurePanel.OKButtonClicked");
        Assert.True(Shown<CoinPurchasePopup>());
        Assert.Equal(50, Coins());
        // The popup and the confirm panel are both closed before the first chest is tried.
        Run("tap CoinPurchasePopup.CancelButtonClicked");
        Run("tap ConfirmTreasurePanel.CancelButtonClicked");
        Wait(0.4f);

        Run("tap ShopTreasureBoxPanel.ButtonClicked");
        Wait(0.4f);
        Run("tap ConfirmTreasurePanel.OKButtonClicked");
        Wait(0.4f);
        Assert.Equal(40, Coins());
        // The chest opens into either a block card or a skill card.
        Assert.True(Shown<BlockTreasurePanel>() || Shown<SkillTreasurePanel>());
    }

    [Fact]
    public void SingleShopCardCostsAHundredAndIsOffWhenCoinsAreShort()
    {
        PastTutorialWithCoins(50);
        ShopCard card = Find<ShopCard>();
        // A Plus block card at level 1 is set on the loop; price and button are looked up among
        // inactive children too.
        OnLoop(() => card.SetType(new BlockCardTypeInfo(BlockType.CardType.Plus, 1)));
        Assert.Equal("100", card.GetComponentsInChildren<Text>(true).First(t => t.name == "priceText").text);
        // The 100 price is out of reach with 50 coins, so the button is off.
        Assert.False(card.GetComponentsInChildren<Button>(true).First(b => b.name == "button").enabled);
    }

    [Fact]
    public void SalePanelAfterALossSellsItsPackOnlyWhenPaid()
    {
        PastTutorialWithCoins(0);
        // A first draw under 0.2 brings the sale panel and not the movie panel.
        LoseAMatch(v => v < 0.2f);
        Assert.True(Shown<SalePanel>());
        Assert.False(Shown<MovieAdPanel>());

        OnLoop(() => Find<SalePanel>().PurchaseButtonClicked());
        Wait(0.2f);
        // Unpaid: nothing is added and the beginner sale stays unbought.
        Assert.Equal(0, Coins());
        Assert.False(SaleManager.Instance().IsBought(SaleManager.SaleType.Beginner));

        StoreStandIn.AnswerPaid = true;
        OnLoop(() => Find<SalePanel>().PurchaseButtonClicked());
        Wait(0.2f);
        // Paid: coins go from 0 to the sale's own amount, the sale is marked bought and ads stop.
        Assert.Equal(SaleManager.Instance().Coin(SaleManager.SaleType.Beginner), Coins());
        Assert.True(SaleManager.Instance().IsBought(SaleManager.SaleType.Beginner));
        Assert.False(NoAdsManager.Instance().IsShouldShowAds());
    }

    [Fact]
    public void MoviePanelAfterALossAddsCoins()
    {
        PastTutorialWithCoins(0, 5);
        // Five saved wins, a first draw of 0.2 or more and a second under 0.5 bring the movie
        // panel; watching adds 5 coins and closes it.
        LoseAMatch(v => v >= 0.2f, v => v < 0.5f);
        Assert.False(Shown<SalePanel>());
        Assert.True(Shown<MovieAdPanel>());

        Run("tap MovieAdPanel.MovieButtonClicked");
        Wait(0.2f);
        Assert.Equal(5, Coins());
        Assert.False(Shown<MovieAdPanel>());
    }

    [Fact]
    public void InterstitialAfterAMatchWithFiveWinsAndItsChanceUnlessAdsWereBoughtOff()
    {
        PastTutorialWithCoins(0, 5);
        // Once the sale and movie draws miss, a third draw under 0.2 shows the interstitial.
        LoseAMatch(v => v >= 0.2f, v => v >= 0.5f, v => v < 0.2f);
        Assert.Contains("interstitial ad shown", TakeLog());

        // NoShowAds is saved and the player rebuilt with the same coins and wins; the same draws
        // then show no interstitial.
        OnLoop(() => NoAdsManager.Instance().NoShowAds());
        PlayerPrefs.Save();
        PastTutorialWithCoins(0, 5);
        LoseAMatch(v => v >= 0.2f, v => v >= 0.5f, v => v < 0.2f);
        Assert.DoesNotContain("interstitial ad shown", TakeLog());
    }

    [Fact]
    public void ReviewPromptAfterTheTenthWinInAStreakInsteadOfAnInterstitialAndNeverAgainOnceRefused()
    {
        PastTutorialWithCoins(0, 9);
        // Nine saved wins plus this one make ten; with a draw under 0.2 the review panel shows
        // instead of an interstitial.
        WinAMatch(v => v < 0.2f);
        Assert.True(Shown<ReviewPanel>());
        Assert.DoesNotContain("interstitial ad shown", TakeLog());

        Run("tap ReviewPanel.NeverShowButtonClicked");
        Wait(0.4f);
        Assert.False(Shown<ReviewPanel>());
        // After this win the streak count is 1 while the total reaches 10, and once refused
        // ShouldShowReviewPanel stays false.
        Assert.Equal(1, RecordManager.Instance().StraightVictory);
        Assert.Equal(10, RecordManager.Instance().TotalVictoryNumber());
        Assert.False(ReviewPanel.ShouldShowReviewPanel());
    }
}
