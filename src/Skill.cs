/// <summary>
/// A skill card with its experience. Its level is the number of uses it gives in a match.
/// </summary>
public class Skill
{
    public SkillType.Type type;
    public int exp;

    private const int MaxLevel = 4;

    public Skill()
    {
    }

    public Skill(SkillType.Type _type, int _exp)
    {
        type = _type;
        exp = _exp;
    }

    public Skill Clone()
    {
        return new Skill(type, exp);
    }

    /// <summary>
    /// Same steps as a block card (BlockCardTypeInfo.Level), capped at level 4.
    /// </summary>
    public int Level()
    {
        if (exp == 0)
        {
            return 0;
        }
        int rest = exp;
        for (int i = 1; i < MaxLevel; i++)
        {
            rest -= LevelUpExp(i);
            if (rest < 0)
            {
                return i;
            }
        }
        return MaxLevel;
    }

    /// <summary>
    /// Experience needed to go from this level to the next; 0 from the top level on.
    /// </summary>
    public static int LevelUpExp(int level)
    {
        if (level >= MaxLevel)
        {
            return 0;
        }
        return BlockCardTypeInfo.LevelUpExp(level);
    }

    /// <summary>
    /// An experience that gives this level (the top level for anything above it).
    /// </summary>
    public static int LevelExp(int level)
    {
        return BlockCardTypeInfo.LevelExp(System.Math.Min(level, MaxLevel));
    }

    public BlockCardTypeInfo.LevelUpInfo GetLevelUpInfo()
    {
        int level = Level();
        var info = new BlockCardTypeInfo.LevelUpInfo();
        int current = exp;
        for (int i = 1; i < level; i++)
        {
            current -= LevelUpExp(i);
        }
        info.currentExp = exp == 0 ? 0 : current;
        info.levelupExp = LevelUpExp(level);
        info.isMax = MaxLevel <= level;
        return info;
    }
}
