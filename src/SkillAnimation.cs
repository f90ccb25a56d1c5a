using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Put on a flying copy of a skill icon: when the copy reaches its cell it plays the skill's sound
/// (once per use, on the copy marked isSoundPlay) and the icon swells and fades out.
/// sameColorCellList tells for each hit cell whether it already had the caster's colour.
/// </summary>
public class SkillAnimation : MonoBehaviour
{
    public SkillType.Type currentSkillType;
    public bool isSoundPlay;
    public List<bool> sameColorCellList = new List<bool>();

    public const float AnimationTime = 0.5f;

    /// <summary>
    /// Called by name when the move to the cell ends.
    /// </summary>
    public void StartAnimation()
    {
        StartAnimation(currentSkillType);
    }

    public void StartAnimation(SkillType.Type type)
    {
        currentSkillType = type;
        if (isSoundPlay)
        {
            PlaySound(SkillType.SkillGroup(type));
        }
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "time", AnimationTime, "easeType", "easeOutExpo"));
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", AnimationTime, "onupdate", "SetAlpha"));
    }

    private void SetAlpha(float alpha)
    {
        var group = GetComponent<SkillGroup>();
        if (group != null)
        {
            group.SetAlpha(alpha);
        }
    }

    private static void PlaySound(SkillType.Group group)
    {
        switch (group)
        {
            case SkillType.Group.Fire:
                ZenneNixSoundManager.Instance().PlayID13_FireSkill();
                break;
            case SkillType.Group.Flag:
                ZenneNixSoundManager.Instance().PlayID14_FlagSkill();
                break;
            case SkillType.Group.Clean:
                ZenneNixSoundManager.Instance().PlayID15_CleanSkill();
                break;
            case SkillType.Group.Paint:
                ZenneNixSoundManager.Instance().PlayID16_PaintSkill();
                break;
        }
    }
}
