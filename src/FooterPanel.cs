/*
 * Drives the bottom navigation bar: each click handler checks tutorial state and input
 * availability, then asks ModeManager to switch screens, and SetMode repaints the bar for the
 * resulting mode. SetMode also recomputes the shop and mission badges, so both badges are
 * refreshed whenever the bar is repainted. The entries of buttons are addressed by position, so
 * their inspector order must match the mode mapping in SetMode. The handlers follow one pattern:
 * blocking tutorial states return first, then IsClickable is checked, then the click sound plays,
 * then ShopSkillBlockManager.Check runs, and the mode change comes last.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FooterPanel : MonoBehaviour {

    [SerializeField]
    private RawImage missionNewIcon;
    [SerializeField]
    private RawImage shopNewIcon;

    [SerializeField]
    private List<Button> buttons;

    /// <summary>
    /// Every button is painted gray first and then at most one is painted green. For Mode.Friend,
    /// for example, buttons[3] turns green and the rest stay gray. A mode outside these five leaves
    /// the whole bar gray.
    /// </summary>
    public void SetMode(ModeManager.Mode mode)
    {
        ShowMissionNewIcon();
        ShowShopNewIcon();
        foreach (Button button in buttons)
        {
            Image image = button.GetComponent<Image>();
            image.color = ColorUtility.GrayColor();
        }
        if (mode == ModeManager.Mode.Deck)
        {
            SetActiveButton(0);
        }
        if (mode == ModeManager.Mode.Mission)
        {
            SetActiveButton(1);
        }

        if (mode == ModeManager.Mode.TopBattle)
        {
            SetActiveButton(2);
        }
        if (mode == ModeManager.Mode.Friend)
        {
            SetActiveButton(3);
        }
        if (mode == ModeManager.Mode.Shop)
        {
            SetActiveButton(4);
        }
    }

    /// <summary>
    /// Expects index to be inside the buttons list. It only changes one color, so it relies on
    /// SetMode having grayed the other buttons first.
    /// </summary>
    void SetActiveButton(int index)
    {
        Image image = buttons[index].GetComponent<Image>();
        image.color = ColorUtility.GreenColor();
    }

    /// <summary>
    /// Refuses clicks while an item is being dragged or while TouchableManager reports touches are
    /// off. Every footer handler checks this after its tutorial checks.
    /// </summary>
    bool IsClickable()
    {
        if (DragAndDropItem.draggedItem != null) return false;
        if (!TouchableManager.Instance().IsTouchable())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Blocked in the listed tutorial states and during the top-panel battle-button step. Unlike
    /// the Battle, Mission and Friend handlers, an accepted click here calls NextState after
    /// clearing touches, so a shop click advances the tutorial.
    /// </summary>
    public void ShopButtonClicked()
    {
        if (TutorialManager.Instance().IsBattleButtonOnTopPanelTutorial())
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState1)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState1)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.ShopForDeckState)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckBlockState)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckSkillState)
        {
            return;
        }
        if (!IsClickable())
        {
            return;
        }
        TouchableManager.Instance().Clear();
        TutorialManager.Instance().NextState();
        ZenneNixSoundManager.Instance().PlaySoundClick();
        ShopSkillBlockManager.Instance().Check();
        ModeManager.Instance().SetMode(ModeManager.Mode.Shop);
    }
    /// <summary>
    /// Has no IsBattleButtonOnTopPanelTutorial check, so it stays available during that tutorial
    /// step. It neither clears TouchableManager nor calls NextState.
    /// </summary>
    public void BattleButtonClicked()
    {
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState1)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState1)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.ShopForDeckState)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckBlockState)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckSkillState)
        {
            return;
        }
        if (!IsClickable())
        {
            return;
        }
        ZenneNixSoundManager.Instance().PlaySoundClick();
        ShopSkillBlockManager.Instance().Check();
        ModeManager.Instance().SetMode(ModeManager.Mode.TopBattle);
    }

    /// <summary>
    /// Unlike the other handlers, it does not block ShopForDeckState, so the deck button stays
    /// usable in that tutorial step. Like the shop handler, an accepted click clears touches and
    /// advances the tutorial.
    /// </summary>
    public void DeckButtonClicked()
    {
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState1)
        {
            return;
        }
        if(TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState1)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckBlockState)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckSkillState)
        {
            return;
        }
        if (TutorialManager.Instance().IsBattleButtonOnTopPanelTutorial())
        {
            return;
        }
        if (!IsClickable())
        {
            return;
        }
        TouchableManager.Instance().Clear();
        TutorialManager.Instance().NextState();
        ZenneNixSoundManager.Instance().PlaySoundClick();
        ShopSkillBlockManager.Instance().Check();
        ModeManager.Instance().SetMode(ModeManager.Mode.Deck);
    }

    /// <summary>
    /// Blocks the same states as FriendButtonClicked. It clears touches but does not advance the
    /// tutorial.
    /// </summary>
    public void MissionButtonClicked()
    {
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState1)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState1)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.ShopForDeckState)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckBlockState)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckSkillState)
        {
            return;
        }
        if (TutorialManager.Instance().IsBattleButtonOnTopPanelTutorial())
        {
            return;
        }
        if (!IsClickable())
        {
            return;
        }

        TouchableManager.Instance().Clear();

        ZenneNixSoundManager.Instance().PlaySoundClick();
        ShopSkillBlockManager.Instance().Check();
        ModeManager.Instance().SetMode(ModeManager.Mode.Mission);
    }

    /// <summary>
    /// Same guards and steps as MissionButtonClicked, ending in Mode.Friend.
    /// </summary>
    public void FriendButtonClicked()
    {
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState1)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState1)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.ShopForDeckState)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckBlockState)
        {
            return;
        }
        if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckSkillState)
        {
            return;
        }
        if (TutorialManager.Instance().IsBattleButtonOnTopPanelTutorial())
        {
            return;
        }
        if (!IsClickable())
        {
            return;
        }
        TouchableManager.Instance().Clear();

        ZenneNixSoundManager.Instance().PlaySoundClick();
        ShopSkillBlockManager.Instance().Check();
        ModeManager.Instance().SetMode(ModeManager.Mode.Friend);
    }

    /// <summary>
    /// The shop badge stays hidden until the tutorial is finished, and stays hidden once the shop
    /// has been opened. It shows only when neither condition holds.
    /// </summary>
    public void ShowShopNewIcon()
    {
        if (!TutorialManager.Instance().IsTutorialFinish())
        {
            ShowShopNewIcon(false);
            return;
        }
        else if (ShopSkillBlockManager.Instance().IsOpenedShop())
        {
            ShowShopNewIcon(false);
            return;
        }
        else
        {
            ShowShopNewIcon(true);
        }
    }

    public void ShowShopNewIcon(bool show)
    {
        shopNewIcon.gameObject.SetActive(show);
    }

    /// <summary>
    /// Shows the mission badge when at least one current mission has a reward ready. The loop stops
    /// at the first match, and an empty list leaves the badge hidden.
    /// </summary>
    public void ShowMissionNewIcon()
    {
        List<Mission> missions = MissionManager.Instance().GetCurrentMission();
        foreach(Mission mission in missions)
        {
            bool isGettable = MissionUtility.IsGettableReward(mission);
            if (isGettable)
            {
                ShowMissionNewIcon(true);
                return;
            }
        }
        ShowMissionNewIcon(false);
    }

    public void ShowMissionNewIcon(bool show)
    {
        missionNewIcon.gameObject.SetActive(show);
    }
}
