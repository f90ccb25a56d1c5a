/// <summary>
/// Who moves for a side, and which side a panel belongs to.
/// </summary>
public class PlayerType
{
    public enum ThinkType
    {
        Human,
        CPU
    }

    public enum Type
    {
        Player1,
        Player2
    }
}
