/*
 * Draws a card's experience bar and its "current / needed" text, either at once through
 * SetLevelUpInfo or animated from a before state to an after state. The animation fills the bar
 * one level per tween. Each tween that crosses a level ends in OnCompletePart, which starts the
 * next fill from empty. The last tween ends in OnComplete, which writes the final numbers.
 * levelupSet and nextLevel are shared by these callbacks, so starting a new animation mid-run
 * replaces the state that pending callbacks will read.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockProgressPanel : MonoBehaviour 
{
    [SerializeField]
    private Image progressImage;

    [SerializeField]
    private Text progressText;

    public const float ProgressTime = 0.33f;

    public void SetLevelUpInfo(BlockCardTypeInfo.LevelUpInfo info)
    {
        // At max level the bar is full and the text reads MAX, whatever the exp numbers are.
        if (info.isMax)
        {
            progressText.text = "MAX";
            progressImage.fillAmount = 1f;
            return;
        }
            
        progressText.text = info.currentExp + " / " + info.levelupExp;
        // The cast to float comes before the division, so 30 / 120 gives a fill of 0.25 rather
        // than integer 0.
        progressImage.fillAmount = (float) info.currentExp / info.levelupExp;
    }

    public void SetLevelUpInfo(int currentExp, int levelupExp)
    {
        progressText.text = currentExp + " / " + levelupExp;
        progressImage.fillAmount = (float) currentExp / levelupExp;
    }

    public void ShowLevelUpAnimation(BlockTreasureManager.BlockLevelupSet levelupSet)
    {
        ShowLevelUpAnimationImpl (levelupSet);
    }

    private BlockTreasureManager.BlockLevelupSet levelupSet;

    private void ShowLevelUpAnimationImpl(BlockTreasureManager.BlockLevelupSet _levelupSet)
    {
        levelupSet = _levelupSet;

        var currentInfo = levelupSet.before.GetLevelUpInfo();
        // A card with no exp yet is drawn as zero progress toward the level-1 threshold.
        if (_levelupSet.before.cardExp == 0)
        {
            currentInfo.currentExp = 0;
            currentInfo.levelupExp = BlockCardTypeInfo.LevelUpExp(1);
        }
        var nextInfo = levelupSet.after.GetLevelUpInfo();

        SetLevelUpInfo(currentInfo);

        var currentLevel = levelupSet.before.Level();
        // Level 0 counts as level 1, so the level comparison and the nextLevel count start from
        // the first level.
        if(currentLevel == 0) currentLevel = 1;
        var afterLevel = levelupSet.after.Level();
        var currentAmount = (float) currentInfo.currentExp / currentInfo.levelupExp;
        var afterAmount = (float) nextInfo.currentExp / nextInfo.levelupExp;
        // When a level is crossed, the first tween fills to the top and OnCompletePart handles the
        // remainder.
        if (afterLevel > currentLevel)
        {
            afterAmount = 1;
        }

        // The level the bar will have reached when the current full fill ends.
        nextLevel = currentLevel + 1;

        if (afterLevel > currentLevel)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", currentAmount,
                "to", afterAmount,
                "time", ProgressTime,
                "onupdate", "SetAmount",
                "oncomplete", "OnCompletePart"));
        }
        else
        {
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", currentAmount,
                "to", afterAmount,
                "time", ProgressTime,
                "onupdate", "SetAmount",
                "oncomplete", "OnComplete"));
        }
    }

    private int nextLevel;

    private void SetAmount(float amount)
    {
        progressImage.fillAmount = amount;
    }

    private void OnComplete()
    {
        SetLevelUpInfo(levelupSet.after.GetLevelUpInfo());
    }
    private void OnCompletePart()
    {
        // Example: before is level 2 and after is level 4 at 40/200. The first tween fills to 1
        // with nextLevel 3. Here 4 > 3, so the bar fills 0→1 and nextLevel becomes 4. On the next
        // call 4 == 4, so it fills 0→0.2 and ends in OnComplete.
        var nextInfo = levelupSet.after.GetLevelUpInfo();
        var afterLevel = levelupSet.after.Level();
        var afterAmount = (float) nextInfo.currentExp / nextInfo.levelupExp;

        if (afterLevel > nextLevel)
            afterAmount = 1;

        if (afterLevel > nextLevel)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", 0,
                "to", afterAmount,
                "time", ProgressTime,
                "onupdate", "SetAmount",
                "oncomplete", "OnCompletePart"));
        }
        else
        {
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", 0,
                "to", afterAmount,
                "time", ProgressTime,
                "onupdate", "SetAmount",
                "oncomplete", "OnComplete"));
        }

        // Incremented after the tween is queued; that tween's callback runs later and so sees the
        // new value.
        nextLevel++;
    }
}
