using System.Collections.Generic;

/// <summary>
/// One use of a skill: which skill and the cells it was aimed at (the first is the target).
/// </summary>
public class SkillInfo
{
    public SkillType.Type type;
    public List<IntVector2> points = new List<IntVector2>();
}
