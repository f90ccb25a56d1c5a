using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up with a skill's shape, name, description and level; its Use button makes the skill the
/// deck's skill and tells the deck screen through useButtonClickedCallback.
/// </summary>
public class SkillDescriptionPanel : MonoBehaviour
{
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private SkillShape skillShape;

    [SerializeField]
    private SkillProgressPanel skillProgressPanel;

    [SerializeField]
    private Button useButton;

    [SerializeField]
    private GameObject mainPanel;

    public Action<SkillType.Type> useButtonClickedCallback;

    private SkillType.Type skillType;

    public const float ShowTime = 0.3f;

    /// <summary>
    /// The panel grows out of origin (the card that was tapped).
    /// </summary>
    public void Show(SkillType.Type type, GameObject origin)
    {
        skillType = type;
        titleText.text = SkillType.SkillTitle(type);
        descriptionText.text = SkillType.SkillDescription(type);
        skillShape.SetSkillType(type);
        skillShape.NoDragType();
        skillProgressPanel.SetLevelUpInfo(SkillCollectionManager.Instance().GetSkill(type).GetLevelUpInfo());

        // The deck's own skill cannot be chosen again.
        useButton.gameObject.SetActive(DeckManager.Instance().GetDeck(0).skill.type != type);

        gameObject.SetActive(true);
        if (origin != null)
        {
            mainPanel.transform.position = origin.transform.position;
        }
        mainPanel.transform.localScale = Vector3.zero;
        iTween.ScaleTo(mainPanel, iTween.Hash("x", 1f, "y", 1f, "time", ShowTime, "easeType", "easeOutExpo"));
        iTween.MoveTo(mainPanel, iTween.Hash("position", transform.position, "time", ShowTime, "easeType", "easeOutExpo"));
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void CloseButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();
        Hide();
    }

    public void UseButtonClicked()
    {
        ZenneNixSoundManager.Instance().PlaySoundClick();

        // As SkillCard's Use button: the skill leaving the deck goes back to the collection.
        Skill prevSkill = DeckManager.Instance().GetDeck(0).skill;
        Skill changeSkill = SkillCollectionManager.Instance().GetSkill(skillType);
        DeckManager.Instance().ChangeSkill(changeSkill);
        SkillCollectionManager.Instance().ChangeType(prevSkill, changeSkill);

        Hide();
        if (useButtonClickedCallback != null)
        {
            useButtonClickedCallback(skillType);
        }
    }
}
