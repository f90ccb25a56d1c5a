/*
 * Maps each skill Type to its effect group, rarity, localized title and description, and lists or
 * draws skills. The group comes from the prefix of the enum name, and the rarity from the shape
 * SkillShapeType reports for the skill, so both follow naming and shape data rather than a table.
 * Title and description fall back to the plain fireball strings for any value without a case.
 * GetSkills and GetRandomCPUSkillType walk the whole enum and skip None, so a value appended at
 * the end is picked up by both without further edits, though it still needs its own text cases.
 */
using System;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// The skills, the group that decides what a skill does to its cells, and their rarity.
/// </summary>
public class SkillType
{
    /// <summary>
    /// Saved as ints, so new skills go at the end. None (0) is no skill: the chest draw and the
    /// debug panel start at 1.
    /// </summary>
    public enum Type
    {
        None,
        /// <summary>
        /// Fire1 has no case in SkillTitle or SkillDescription; it gets the plain fireball strings
        /// through their default branch.
        /// </summary>
        Fire1,
        Flag1,
        Paint1,
        Clean1,
        FireStraight1,
        FireKosumi1,
        FireKeima1,
        FireTobi1,
        FireVertical,
        FireVerticalHorizontal,
        FireDiagonal1,
        FlagStraight2,
        FlagKosumi2,
        FlagKeima2,
        FlagTobi2,
        PaintStraight1,
        PaintKosumi1,
        PaintKeima1,
        PaintTobi1,
        CleanStraight2,
        CleanKosumi2,
        CleanKeima2,
        CleanTobi2,
        CleanHorizontal,
        CleanDiagonal2,
        CleanDiagonals
    }

    /// <summary>
    /// Fire burns the flags in its cells, Flag puts flags on them, Paint gives them the caster's
    /// colour and Clean empties them.
    /// </summary>
    public enum Group
    {
        Fire,
        Flag,
        Paint,
        Clean
    }

    public enum RarityType
    {
        Normal,
        Rare,
        SuperRare
    }

    /// <summary>
    /// The prefix decides the group and Fire is the fallback, so None, FireVertical and any name
    /// starting with none of Flag, Paint or Clean count as Fire; renaming a value can silently move
    /// it to another group. For example, CleanDiagonals starts with "Clean" and gives Group.Clean.
    /// </summary>
    public static Group SkillGroup(Type type)
    {
        // An int cast to Type that has no named value turns into its digits here and therefore
        // lands in Fire.
        string name = type.ToString();
        if (name.StartsWith("Flag"))
        {
            return Group.Flag;
        }
        if (name.StartsWith("Paint"))
        {
            return Group.Paint;
        }
        if (name.StartsWith("Clean"))
        {
            return Group.Clean;
        }
        return Group.Fire;
    }

    /// <summary>
    /// One-cell skills are Normal, the short patterns Rare and the whole-line skills SuperRare.
    /// </summary>
    public static RarityType SkillRarity(Type type)
    {
        // The one-cell test runs first, so a Cell or Pixel shape is Normal whatever IsExpandType
        // says. Only after that do expanding skills become SuperRare, and every other shape is
        // Rare.
        SkillShapeType.Type shape = SkillShapeType.GetShapeType(type);
        if (shape == SkillShapeType.Type.Cell || shape == SkillShapeType.Type.Pixel)
        {
            return RarityType.Normal;
        }
        if (SkillShapeType.IsExpandType(type))
        {
            return RarityType.SuperRare;
        }
        return RarityType.Rare;
    }

    /// <summary>
    /// The number of Type values, None included.
    /// </summary>
    public static int SkillTypeNumber()
    {
        // Counts the declared names: None through CleanDiagonals is 27 values, so this returns 27.
        // The values run 0..26 only because none is given an explicit number.
        return Enum.GetValues(typeof(Type)).Length;
    }

    public static string SkillTitle(Type type)
    {
        // The default branch covers None, Fire1 and any value added without a case here, so a new
        // skill silently shows the fireball title.
        switch (type)
        {
        case Type.Flag1: return ScriptLocalization.SKILL_FLAG;
        case Type.Paint1: return ScriptLocalization.SKILL_PAINT;
        case Type.Clean1: return ScriptLocalization.SKILL_CLEAN;
        case Type.FireStraight1: return ScriptLocalization.SKILL_FIREBALL_STRAIGHT1;
        case Type.FireKosumi1: return ScriptLocalization.SKILL_FIREBALL_KOSUMI1;
        case Type.FireKeima1: return ScriptLocalization.SKILL_FIREBALL_KEIMA1;
        case Type.FireTobi1: return ScriptLocalization.SKILL_FIREBALL_TOBI1;
        case Type.FireVertical: return ScriptLocalization.SKILL_FIREBALL_VERTICAL;
        case Type.FireVerticalHorizontal: return ScriptLocalization.SKILL_FIREBALL_VERTICALHORIZONTAL;
        case Type.FireDiagonal1: return ScriptLocalization.SKILL_FIREBALL_DIAGONAL1;
        case Type.FlagStraight2: return ScriptLocalization.SKILL_FLAG_STRAIGHT2;
        case Type.FlagKosumi2: return ScriptLocalization.SKILL_FLAG_KOSUMI2;
        case Type.FlagKeima2: return ScriptLocalization.SKILL_FLAG_KEIMA2;
        case Type.FlagTobi2: return ScriptLocalization.SKILL_FLAG_TOBI2;
        case Type.PaintStraight1: return ScriptLocalization.SKILL_PAINT_STRAIGHT1;
        case Type.PaintKosumi1: return ScriptLocalization.SKILL_PAINT_KOSUMI1;
        case Type.PaintKeima1: return ScriptLocalization.SKILL_PAINT_KEIMA1;
        case Type.PaintTobi1: return ScriptLocalization.SKILL_PAINT_TOBI1;
        case Type.CleanStraight2: return ScriptLocalization.SKILL_CLEAN_STRAIGHT2;
        case Type.CleanKosumi2: return ScriptLocalization.SKILL_CLEAN_KOSUMI2;
        case Type.CleanKeima2: return ScriptLocalization.SKILL_CLEAN_KEIMA2;
        case Type.CleanTobi2: return ScriptLocalization.SKILL_CLEAN_TOBI2;
        case Type.CleanHorizontal: return ScriptLocalization.SKILL_CLEAN_HORIZONTAL;
        case Type.CleanDiagonal2: return ScriptLocalization.SKILL_CLEAN_DIAGONAL2;
        case Type.CleanDiagonals: return ScriptLocalization.SKILL_CLEAN_DIAGONALS;
        default: return ScriptLocalization.SKILL_FIREBALL;
        }
    }

    public static string SkillDescription(Type type)
    {
        // Same fallback as SkillTitle: a value with no case gets the fireball description.
        switch (type)
        {
        case Type.Flag1: return ScriptLocalization.SKILL_FLAG_DESCRIPTION;
        case Type.Paint1: return ScriptLocalization.SKILL_PAINT_DESCRIPTION;
        case Type.Clean1: return ScriptLocalization.SKILL_CLEAN_DESCRIPTION;
        case Type.FireStraight1: return ScriptLocalization.SKILL_FIREBALL_STRAIGHT1_DESCRIPTION;
        case Type.FireKosumi1: return ScriptLocalization.SKILL_FIREBALL_KOSUMI1_DESCRIPTION;
        case Type.FireKeima1: return ScriptLocalization.SKILL_FIREBALL_KEIMA1_DESCRIPTION;
        case Type.FireTobi1: return ScriptLocalization.SKILL_FIREBALL_TOBI1_DESCRIPTION;
        case Type.FireVertical: return ScriptLocalization.SKILL_FIREBALL_VERTICAL_DESCRIPTION;
        case Type.FireVerticalHorizontal: return ScriptLocalization.SKILL_FIREBALL_VERTICALHORIZONTAL_DESCRIPTION;
        case Type.FireDiagonal1: return ScriptLocalization.SKILL_FIREBALL_DIAGONAL1_DESCRIPTION;
        case Type.FlagStraight2: return ScriptLocalization.SKILL_FLAG_STRAIGHT2_DESCRIPTION;
        case Type.FlagKosumi2: return ScriptLocalization.SKILL_FLAG_KOSUMI2_DESCRIPTION;
        case Type.FlagKeima2: return ScriptLocalization.SKILL_FLAG_KEIMA2_DESCRIPTION;
        case Type.FlagTobi2: return ScriptLocalization.SKILL_FLAG_TOBI2_DESCRIPTION;
        case Type.PaintStraight1: return ScriptLocalization.SKILL_PAINT_STRAIGHT1_DESCRIPTION;
        case Type.PaintKosumi1: return ScriptLocalization.SKILL_PAINT_KOSUMI1_DESCRIPTION;
        case Type.PaintKeima1: return ScriptLocalization.SKILL_PAINT_KEIMA1_DESCRIPTION;
        case Type.PaintTobi1: return ScriptLocalization.SKILL_PAINT_TOBI1_DESCRIPTION;
        case Type.CleanStraight2: return ScriptLocalization.SKILL_CLEAN_STRAIGHT2_DESCRIPTION;
        case Type.CleanKosumi2: return ScriptLocalization.SKILL_CLEAN_KOSUMI2_DESCRIPTION;
        case Type.CleanKeima2: return ScriptLocalization.SKILL_CLEAN_KEIMA2_DESCRIPTION;
        case Type.CleanTobi2: return ScriptLocalization.SKILL_CLEAN_TOBI2_DESCRIPTION;
        case Type.CleanHorizontal: return ScriptLocalization.SKILL_CLEAN_HORIZONTAL_DESCRIPTION;
        case Type.CleanDiagonal2: return ScriptLocalization.SKILL_CLEAN_DIAGONAL2_DESCRIPTION;
        case Type.CleanDiagonals: return ScriptLocalization.SKILL_CLEAN_DIAGONALS_DESCRIPTION;
        default: return ScriptLocalization.SKILL_FIREBALL_DESCRIPTION;
        }
    }

    /// <summary>
    /// Builds a fresh list on each call, in declared enum order. The list is empty when no skill
    /// has the given rarity.
    /// </summary>
    public static List<Type> GetSkills(RarityType rarity)
    {
        var skills = new List<Type>();
        foreach (Type type in Enum.GetValues(typeof(Type)))
        {
            if (type != Type.None && SkillRarity(type) == rarity)
            {
                skills.Add(type);
            }
        }
        return skills;
    }

    /// <summary>
    /// Any skill but None, each equally likely.
    /// </summary>
    public static Type GetRandomCPUSkillType()
    {
        // The int overload of Random.Range excludes its upper bound, so with 27 values this draws
        // 1..26. The lower bound of 1 is what keeps None out.
        return (Type)UnityEngine.Random.Range(1, SkillTypeNumber());
    }
}
