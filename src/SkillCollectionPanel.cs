/*
 * Shows the skill collection, minus the skills in the deck, four cards per page. Refresh destroys
 * and rebuilds the cards for the current page and wires their callbacks to DeckPanel. FastRefresh
 * reuses the four existing cards when the collection has not changed, and falls back to Refresh
 * otherwise. Both update the footer pager first, and the pager's buttons call SetIndex to change
 * page.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillCollectionPanel : MonoBehaviour {

    private const int showNumber = 4;


    [SerializeField]
    private SkillCard cardTemplate;

    [SerializeField]
    private DeckPanel deckPanel;

    [SerializeField]
    private SkillCollectionFotterPanel skillCollectionFotterPanel;

    private int currentIndex;

    public List<SkillCard> cardList = new List<SkillCard>();
    public void SetIndex(int index)
    {
        currentIndex = index;
        FastRefresh();
    }

    void DragActive(bool active)
    {
        foreach (SkillCard card in cardList)
        {
            DragAndDropItem dragItem = card.GetComponent<DragAndDropItem>();
            if (dragItem)
            {
                dragItem.enabled = active;
            }

            DragAndDropCell dragCell = card.GetComponent<DragAndDropCell>();
            if (dragCell)
            {
                dragCell.enabled = active;
            }
        }
    }

    /// <summary>
    /// Drag is switched off only during DeckBlockState while the tutorial is unfinished; every
    /// other case enables it.
    /// </summary>
    public void TutorialNextState()
    {
        if (TutorialManager.Instance().IsTutorialFinish())
        {
            DragActive(true);
            return;
        }
        else if(TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.DeckBlockState)
        {
            DragActive(false);
        }
        else
        {
            DragActive(true);
        }
    }

    public void FastRefresh()
    {
        List<Skill> collections = SkillCollectionManager.Instance().GetCollectionWithoutDeck();
        // The IsChanged flag forces a full rebuild and is then reset here.
        if (SkillCollectionManager.Instance().IsChanged)
        {
            Refresh();
            SkillCollectionManager.Instance().IsChanged = false;
        }
        else
        {
            FotterProccess();
            // Reuse needs exactly four cards. A rebuild of a partly filled last page leaves fewer,
            // so the next call rebuilds again.
            if(cardList.Count == showNumber)
            {
                foreach (SkillCard card in cardList)
                {
                    card.gameObject.SetActive(false);
                }
                // Page 2 starts at item 8. With 10 skills, count becomes 10, so items 8 and 9 fill
                // slots 0 and 1, and slots 2 and 3 stay hidden.
                int startIndex = showNumber * currentIndex;

                int count = collections.Count;
                if (count > (startIndex + showNumber))
                {
                    count = startIndex + showNumber;
                }

                for (int i = startIndex; i < count; i++)
                {
                    Skill skill = collections[i];
                    SkillCard card = cardList[i % showNumber];
                    // A card is reconfigured only when its slot now holds a different skill; its
                    // callbacks from Refresh are kept.
                    if (skill.type != card.skillType)
                    {
                        card.SetType(skill.type);
                        card.Refresh();
                    }
                    card.index = i;
                    card.gameObject.SetActive(true);
                }
            }
            else
            {
                Refresh();
            }
            
        }
    }

    private void FotterProccess()
    {
        List<Skill> collections = SkillCollectionManager.Instance().GetCollectionWithoutDeck();
        if (collections.Count == 0)
        {
            skillCollectionFotterPanel.Show(0);
        }
        else
        {
            // The page count rounds up: 8 skills give (7 / 4) + 1 = 2 pages, and 9 skills give 3.
            skillCollectionFotterPanel.Show((collections.Count - 1) / showNumber + 1);
        }
        skillCollectionFotterPanel.UpdatePanel(currentIndex);
    }

    public void Refresh()
    {
        foreach (SkillCard card in cardList)
        {
            // DestroyImmediate removes the old cards at once rather than at the end of the frame,
            // so they are gone before new ones are created under the same parent.
            DestroyImmediate(card.gameObject);
        }
        cardList.Clear();
        FotterProccess();
        List<Skill> collections = SkillCollectionManager.Instance().GetCollectionWithoutDeck();
        int startIndex = showNumber * currentIndex;

        int count = collections.Count;
        if(count > (startIndex + showNumber))
        {
            count = startIndex + showNumber; 
        }

        for (int i = startIndex; i < count; i++)
        {
            Skill skill = collections[i];
            SkillCard card = Instantiate(cardTemplate, cardTemplate.transform.parent);
            card.SetType(skill.type);
            card.Refresh();
            // Deselects every other card by collection index, then notifies DeckPanel. It does not
            // select the clicked card itself.
            card.cardClickedCallback = (int index) =>
            {
                foreach (SkillCard skillCard in cardList)
                {
                    if (skillCard.index != index)
                    {
                        skillCard.NoSelect();
                    }
                }
                deckPanel.SkillCollectionSelected();
            };
            card.useButtonClickedCallBack = deckPanel.skillUseButtonClickedCallback;
            card.infoButtonClickedCallBack = deckPanel.skillInfoButtonClickedCallback;
            card.index = i;
            card.gameObject.SetActive(true);
            cardList.Add(card);
        }
        // Gives the newly built cards the drag state for the current tutorial step.
        TutorialNextState();
    }

    /// <summary>
    /// Takes a collection index and maps it to a slot with % 4, so index 9 selects slot 1. This
    /// assumes the index is on the current page.
    /// </summary>
    public void SelectCard(int index)
    {
        cardList[index % showNumber].Select();
    }

    public SkillCard GetCard(int index)
    {
        return cardList[index % showNumber];
    }
}
