/// <summary>
/// What the store tells about one product (its price in the player's currency) and the coins each
/// coin-shop row gives: row 0 is the rewarded video, rows 1 and up the coin packs.
/// </summary>
public class PurchaseMeta
{
    private static readonly int[] coinNumbers = { 5, 100, 550, 1200, 2500, 6500, 14000 };

    public string productId;
    public string localizePrice;

    public PurchaseMeta(string productId, string localizePrice)
    {
        this.productId = productId;
        this.localizePrice = localizePrice;
    }

    public static int CoinNumber(int index)
    {
        return coinNumbers[index];
    }
}
