/// <summary>
/// Scores of a match, by player (true = player 1): cells held, flags held, and the formal score
/// that adds the komi to black.
/// </summary>
public static class ScoreUtility
{
    public const float Komi = 3.5f;

    /// <summary>
    /// Counts the cells each player holds into GameManager's player scores.
    /// </summary>
    public static void CalcScore()
    {
        GameManager game = GameManager.Instance();
        int black = 0;
        int white = 0;
        foreach (CellInfo info in BoardManager.Instance().GetCellInfoes())
        {
            if (info.state == Cell.State.Black)
            {
                black++;
            }
            else if (info.state == Cell.State.White)
            {
                white++;
            }
        }
        game.player1Score = game.Player1.IsBlack ? black : white;
        game.player2Score = game.Player1.IsBlack ? white : black;
    }

    public static float FormalScore(bool isPlayer1)
    {
        GameManager game = GameManager.Instance();
        Player player = isPlayer1 ? game.Player1 : game.Player2;
        float score = isPlayer1 ? game.player1Score : game.player2Score;
        return player.IsBlack ? score + Komi : score;
    }

    /// <summary>
    /// Flagged cells of the player's colour.
    /// </summary>
    public static int Flag(bool isPlayer1)
    {
        GameManager game = GameManager.Instance();
        Player player = isPlayer1 ? game.Player1 : game.Player2;
        Cell.State own = player.IsBlack ? Cell.State.Black : Cell.State.White;
        int flags = 0;
        foreach (CellInfo info in BoardManager.Instance().GetCellInfoes())
        {
            if (info.isBan && info.state == own)
            {
                flags++;
            }
        }
        return flags;
    }
}
