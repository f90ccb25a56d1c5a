/// <summary>
/// The two players of GameManager seen by side: true means player 1 (this device's user), false
/// player 2 (the opponent).
/// </summary>
public class PlayerSetting
{
    private readonly GameManager gameManager;

    public PlayerSetting(GameManager manager)
    {
        gameManager = manager;
    }

    public Player GetPlayer(bool isPlayer1)
    {
        return isPlayer1 ? gameManager.Player1 : gameManager.Player2;
    }

    public string GetName(bool isPlayer1)
    {
        return GetPlayer(isPlayer1).PlayerName;
    }

    public int LeftBlockNumber(bool isPlayer1)
    {
        return GetPlayer(isPlayer1).leftBlockNumber;
    }

    public bool Player1IsBlack()
    {
        return gameManager.Player1.IsBlack;
    }

    /// <summary>
    /// Online: player 1 takes the colour given, player 2 the other.
    /// </summary>
    public void SetPlayerColor(bool player1IsBlack)
    {
        gameManager.Player1.IsBlack = player1IsBlack;
        gameManager.Player2.IsBlack = !player1IsBlack;
    }

    public void SetPlayerInfo(string name, string id, int rating, bool isPlayer1)
    {
        Player player = GetPlayer(isPlayer1);
        player.PlayerName = name;
        player.PlayerId = id;
        player.Rating = rating;
    }
}
