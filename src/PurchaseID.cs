/// <summary>
/// Store product ids: the coin packs counted from zero and the one-time sale packs.
/// </summary>
public static class PurchaseID
{
    public const int CoinPackNumber = 6;

    private const string CoinIdPrefix = "coin_pack_";
    private const string BeginnerSaleId = "sale_beginner";
    private const string IntermediateSaleId = "sale_intermediate";
    private const string ExpertSaleId = "sale_expert";

    public static string CoinId(int index)
    {
        return CoinIdPrefix + (index + 1);
    }

    /// <summary>
    /// None maps to the expert pack, as SaleManager.Coin does.
    /// </summary>
    public static string SaleId(SaleManager.SaleType saleType)
    {
        if (saleType == SaleManager.SaleType.Beginner)
        {
            return BeginnerSaleId;
        }
        else if (saleType == SaleManager.SaleType.Intermediate)
        {
            return IntermediateSaleId;
        }
        else
        {
            return ExpertSaleId;
        }
    }
}
