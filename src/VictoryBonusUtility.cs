/// <summary>
/// Coins a won match earns on top of its cell and flag coins.
/// </summary>
public static class VictoryBonusUtility
{
    public const int Bonus = 50;

    public static int VictoryBonus()
    {
        return Bonus;
    }
}
