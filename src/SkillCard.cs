/*
 * Card for one skill in the collection list. The owner calls SetType and then Refresh to show the
 * skill's shape, level, progress and rarity stars, and wires up the three callbacks. Clicks are
 * passed on through those callbacks. UseButtonClicked also swaps the skill into deck slot 0 by
 * itself.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

public class SkillCard : MonoBehaviour {
	[SerializeField]
	private Image progress;

	[SerializeField]
	private RawImage icon;

	[SerializeField]
	private RawImage selectIcon;

    [SerializeField]
    private Text levelText;

    [SerializeField]
    private Text expText;

    [SerializeField]
    private SkillProgressPanel skillProgress;

    [SerializeField]
    private SkillShape skillShape;
    [SerializeField]
    private SkillShape selectSkillShape;

    [SerializeField]
    private StarPanel starPanel;

    public SkillType.Type skillType;
	public bool isSelected = false;
	public Action<int> cardClickedCallback;
	public Action<SkillType.Type> useButtonClickedCallBack;
	public Action<SkillType.Type, GameObject> infoButtonClickedCallBack;

	public int index;

	/// <summary>
	/// Reads skillType, so SetType must run first. It also clears isSelected, so refreshing drops
	/// any selection.
	/// </summary>
	public void Refresh()
	{
		NoSelect();
        skillShape.SetSkillType(skillType);
        skillShape.SetNoColor(skillType);
        skillShape.NoDragType();

        Skill skill = SkillCollectionManager.Instance().GetSkill(skillType);

        levelText.text = skill.Level().ToString();
        skillProgress.SetLevelUpInfo(skill.GetLevelUpInfo());

        SkillType.RarityType rarity = SkillType.SkillRarity(skillType);
        // Normal shows 1 star, Rare shows 2, and every other rarity shows 3.
        if (rarity == SkillType.RarityType.Normal)
        {
            starPanel.ShowStar(1);
        }
        else if (rarity == SkillType.RarityType.Rare)
        {
            starPanel.ShowStar(2);
        }
        else
        {
            starPanel.ShowStar(3);
        }
	}

    public void SetType(SkillType.Type _skillType)
    {
        skillType = _skillType;
        skillShape.SetSkillType(skillType);
        skillShape.SetDeckSkill();
        skillShape.NoDragType();
    }


    /// <summary>
    /// Only sets the flag; nothing here changes how the card looks.
    /// </summary>
    public void Select()
	{
        isSelected = true;
	}

	public void NoSelect()
	{
        isSelected = false;
	}

	/// <summary>
	/// Selects the card; ignored until the tutorial is finished. InfoButtonClicked has no such
	/// check.
	/// </summary>
	public void ButtonClicked()
	{
        if (!TutorialManager.Instance().IsTutorialFinish())
        {
            return;
        }
        ZenneNixSoundManager.Instance().PlaySoundClick();

        if (cardClickedCallback != null)
        {
            cardClickedCallback(index);
        }
	}

	/// <summary>
	/// Not gated on the tutorial, and passes this card's GameObject along with the type.
	/// </summary>
	public void InfoButtonClicked()
	{
        ZenneNixSoundManager.Instance().PlaySoundClick();
		if(infoButtonClickedCallBack != null)
        {
            infoButtonClickedCallBack(skillType, gameObject);
        }
	}

	/// <summary>
	/// prevSkill is read before ChangeSkill, so it holds the skill deck 0 had before the swap.
	/// ChangeType then receives the outgoing and incoming skills, and the callback fires only after
	/// both managers have been updated.
	/// </summary>
	public void UseButtonClicked()
	{
        ZenneNixSoundManager.Instance().PlaySoundClick();

        Skill prevSkill = DeckManager.Instance().GetDeck(0).skill;
        Skill changeSkill = SkillCollectionManager.Instance().GetSkill(skillType);
        DeckManager.Instance().ChangeSkill(changeSkill);
        SkillCollectionManager.Instance().ChangeType(prevSkill, changeSkill);

        if(useButtonClickedCallBack != null)
        {
            useButtonClickedCallBack(skillType);
        }
	}
}
