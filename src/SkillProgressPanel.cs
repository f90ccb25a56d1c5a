/*
 * Shows a skill card's exp as a fill bar plus label, either statically through the SetLevelUpInfo
 * overloads or animated from a before/after pair. ShowLevelUpAnimation stores the pair and starts
 * an iTween value tween whose per-frame SetAmount moves the fill. Each crossed level ends in
 * OnCompletePart, which restarts the bar from empty, and the last segment ends in OnComplete,
 * which snaps text and fill to the after state. iTween finds these callbacks by their method-name
 * strings, so renaming them breaks the chain.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fill image and "exp / needed" label of a skill card; animates the fill after a draw, one
/// segment per level crossed.
/// </summary>
public class SkillProgressPanel : MonoBehaviour
{
    [SerializeField]
    private Image progressImage;

    [SerializeField]
    private Text progressText;

    public const float ProgressTime = 0.33f;

    private SkillTreasureManager.SkillLevelupSet levelupSet;
    private int nextLevel;

    public void SetLevelUpInfo(BlockCardTypeInfo.LevelUpInfo info)
    {
        if (info.isMax)
        {
            progressText.text = "MAX";
            progressImage.fillAmount = 1f;
            return;
        }
        SetLevelUpInfo(info.currentExp, info.levelupExp);
    }

    public void SetLevelUpInfo(int currentExp, int levelupExp)
    {
        progressText.text = currentExp + " / " + levelupExp;
        // A levelupExp of zero or less shows a full bar instead of dividing by zero; 30 / 120
        // gives a fill of 0.25.
        progressImage.fillAmount = levelupExp > 0 ? (float)currentExp / levelupExp : 1f;
    }

    public void ShowLevelUpAnimation(SkillTreasureManager.SkillLevelupSet _levelupSet)
    {
        levelupSet = _levelupSet;

        var currentInfo = levelupSet.before.GetLevelUpInfo();
        int currentLevel = levelupSet.before.Level();
        // A new skill starts from an empty level-1 bar.
        if (levelupSet.before.exp == 0 || currentLevel == 0)
        {
            currentInfo.currentExp = 0;
            currentInfo.levelupExp = Skill.LevelUpExp(1);
            currentLevel = 1;
        }
        SetLevelUpInfo(currentInfo);

        nextLevel = currentLevel + 1;
        float from = currentInfo.levelupExp > 0 ? (float)currentInfo.currentExp / currentInfo.levelupExp : 1f;
        Tween(from, levelupSet.after.Level() > currentLevel);
    }

    private void Tween(float from, bool levelsUp)
    {
        var afterInfo = levelupSet.after.GetLevelUpInfo();
        float to = levelsUp || afterInfo.isMax || afterInfo.levelupExp <= 0 ? 1f : (float)afterInfo.currentExp / afterInfo.levelupExp;
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", from,
            "to", to,
            "time", ProgressTime,
            "onupdate", "SetAmount",
            "oncomplete", levelsUp ? "OnCompletePart" : "OnComplete"));
    }

    private void SetAmount(float amount)
    {
        progressImage.fillAmount = amount;
    }

    private void OnCompletePart()
    {
        // Checked before nextLevel++. Going from level 2 to 4, nextLevel starts at 3, so here 4 >
        // 3 runs a second full segment. On the next call 4 > 4 fails, and the last segment fills
        // to the after ratio.
        bool levelsUp = levelupSet.after.Level() > nextLevel;
        nextLevel++;
        Tween(0f, levelsUp);
    }

    private void OnComplete()
    {
        SetLevelUpInfo(levelupSet.after.GetLevelUpInfo());
    }
}
