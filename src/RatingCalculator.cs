using System;

/// <summary>
/// Rating change of a match (Elo): a win gains more against a stronger opponent, a loss costs
/// more against a weaker one. A win always gains and a loss always costs at least one point.
/// </summary>
public static class RatingCalculator
{
    private const float K = 32f;

    private static float Expected(int myRating, int opponentRating)
    {
        return 1f / (1f + (float)Math.Pow(10, (opponentRating - myRating) / 400.0));
    }

    public static int CalcVictoryRating(int myRating, int opponentRating)
    {
        return Math.Max(1, (int)Math.Round(K * (1f - Expected(myRating, opponentRating))));
    }

    /// <summary>
    /// Negative: it is added to the rating as it is.
    /// </summary>
    public static int CalcDefeatRating(int myRating, int opponentRating)
    {
        return -Math.Max(1, (int)Math.Round(K * Expected(myRating, opponentRating)));
    }
}
