/*
 * Drives the header of the skill result popup: a level label, a skill title, and new, level-up and
 * cancel elements that pop in with easeOutBack scale tweens.
 */
using UnityEngine;
using UnityEngine.UI;


public class SkillTreasureHeaderPanel : MonoBehaviour
{
    [SerializeField] Text levelText;
    [SerializeField] Text titleText;
    [SerializeField] RawImage levelupIcon;
    [SerializeField] RawImage newIcon;
    [SerializeField] Image cancelButton;

    public const float showTime = 0.5f;
    public const float showIconTime = 0.33f;

    public void SetHeaderInfo(int level, SkillType.Type skillType)
    {
        SetLevel(level);
        titleText.text = SkillType.SkillTitle(skillType);
    }

    public void SetLevel(int level)
    {
        // For level 3 this shows LV 3.
        levelText.text = "LV " + level;
    }

    public void Show(bool cancelButtonShow = false)
    {
        if (!cancelButtonShow)
        {
            iTween.Stop(cancelButton.gameObject);
            // Vector3.forward is (0, 0, 1), which collapses x and y to hide the button while z
            // stays 1; stopping its tween first keeps a running ShowCancelButton from growing it
            // back.
            cancelButton.transform.localScale = Vector3.forward;
        }

        levelupIcon.gameObject.SetActive(false);
        newIcon.gameObject.SetActive(false);
    }

    public void ShowLevelUpIcon()
    {
        levelupIcon.gameObject.SetActive(true);
        // Each icon starts collapsed and grows to full size over showIconTime, overshooting
        // slightly under easeOutBack.
        levelupIcon.transform.localScale = Vector3.forward;
        iTween.ScaleTo(levelupIcon.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", showIconTime, "easeType", "easeOutBack"));
    }

    public void ShowNewIcon()
    {
        newIcon.gameObject.SetActive(true);
        newIcon.transform.localScale = Vector3.forward;
        iTween.ScaleTo(newIcon.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", showIconTime, "easeType", "easeOutBack"));
    }

    public void ShowCancelButton()
    {
        iTween.ScaleTo(cancelButton.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", showTime, "easeType", "easeOutBack"));
    }
}
