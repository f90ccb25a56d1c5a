using UnityEngine.Purchasing;
using Xunit;

// Coin packs, sale packs and rewarded videos through the shop's own panels; the store stand-in
// answers unpaid unless a test sets it paid.
public class ShopTests : GameTest
{
    private void BuyCoinPack(int index)
    {
        Assert.True(WaitUntil(() => PurchaseManager.Instance().IsInitialized(), 2));
        OnLoop(() => Find<CoinPurchasePanel>().PurchaseButtonClicked(index));
        Wait(0.2f);
    }

    [Fact]
    public void CoinPackWithStoreUnpaidShowsFailureAndAddsNothing()
    {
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
        StoreStandIn.AnswerPaid = true;
        int coins = CoinManager.Instance().GetCoin();
        BuyCoinPack(1);
        Assert.Equal(coins + PurchaseMeta.CoinNumber(2), CoinManager.Instance().GetCoin());
        Assert.False(NoAdsManager.Instance().IsShouldShowAds());
    }

    [Fact]
    public void SalePackWithStoreUnpaidIsNotBought()
    {
        Assert.True(WaitUntil(() => PurchaseManager.Instance().IsInitialized(), 2));
        int coins = CoinManager.Instance().GetCoin();
        OnLoop(() =>
        {
            Find<SalePanel>().Show(SaleManager.SaleType.Beginner);
            Find<SalePanel>().PurchaseButtonClicked();
        });
        Wait(0.2f);
        Assert.Equal(coins, CoinManager.Instance().GetCoin());
        Assert.False(SaleManager.Instance().IsBought(SaleManager.SaleType.Beginner));
    }

    [Fact]
    public void RewardedVideoAddsCoinsAndStartsCoolDown()
    {
        int coins = CoinManager.Instance().GetCoin();
        OnLoop(() => Find<CoinPurchasePanel>().MovieButtonClicked());
        Wait(0.2f);
        Assert.Equal(coins + PurchaseMeta.CoinNumber(0), CoinManager.Instance().GetCoin());
        Assert.False(AdsTimeManager.Instance().IsAdsShownable());

        OnLoop(() => Find<CoinPurchasePanel>().MovieButtonClicked());
        Wait(0.2f);
        Assert.Equal(coins + PurchaseMeta.CoinNumber(0), CoinManager.Instance().GetCoin());
    }
}
