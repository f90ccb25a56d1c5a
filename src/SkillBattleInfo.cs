/// <summary>
/// A side's skill in a match and how many uses are left.
/// </summary>
public class SkillBattleInfo
{
    public Skill skill = new Skill();
    public int skillCount;

    public SkillBattleInfo()
    {
    }

    public SkillBattleInfo(Skill _skill, int _skillCount)
    {
        skill = _skill;
        skillCount = _skillCount;
    }
}
