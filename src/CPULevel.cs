/// <summary>
/// Lists the CPU levels passed to the thinking code. Player1Delegate is the level for which
/// CPULogic skips its waiting.
/// </summary>
public class CPULevel
{
    public enum Type
    {
        Random,
        ThinkFirstLevel1,
        ThinkFirstLevel2,
        ThinkFirst,
        ThinkSecond,
        ThinkSecondLight,
        ThinkThird,
        Player1Delegate,
    }
}
