// The parts of the scene for decks, missions, chests and crown boxes that the scene load cannot fill
// by itself: objects of which the scene holds several (chest slots, crown boxes, mission rows,
// deck cards) and the art the scripts index. Called from SceneBuilder's Setups table.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static SceneBuilder;
using UnityEngine.UI;

public static class ProgressScene
{
    private static Texture2D Art()
    {
        return new Texture2D(1, 1, TextureFormat.RGBA32, false);
    }

    // The top screen holds the chest slots and the crown boxes.
    private static Transform TopScreen()
    {
        Transform top = SceneBuilder.Canvas.transform.Find("TopPanel");
        return top != null ? top : SceneBuilder.Canvas.transform;
    }

    private static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    // Four chest slots, each a TimeTreasureBox with its own TimeTreasureBoxPanel.
    public static void SetUpTreasureBoxManager(TreasureBoxManager manager)
    {
        GameObject slots = Child(TopScreen(), "TimeTreasureBoxesPanel");
        TimeTreasureBoxesPanel slotsPanel = slots.AddComponent<TimeTreasureBoxesPanel>();
        List<TimeTreasureBox> boxes = new List<TimeTreasureBox>();
        List<TimeTreasureBoxPanel> panels = new List<TimeTreasureBoxPanel>();
        for (int i = 0; i < 4; i++)
        {
            GameObject slot = Child(slots.transform, "TimeTreasureBox" + i);
            TimeTreasureBox box = slot.AddComponent<TimeTreasureBox>();
            TimeTreasureBoxPanel panel = slot.AddComponent<TimeTreasureBoxPanel>();
            box.boxIndex = i;
            Set(box, "timeTreasureBoxPanel", panel);
            Set(panel, "timeTreasureBox", box);
            Set(panel, "normalBg", Art());
            Set(panel, "harenchiBg", Art());
            boxes.Add(box);
            panels.Add(panel);
        }
        Set(slotsPanel, "boxPanels", panels);
        Set(manager, "timeTreasureBoxes", boxes);

        // One texture per chest type after None, in the enum's order.
        List<Texture2D> closed = new List<Texture2D>();
        List<Texture2D> opened = new List<Texture2D>();
        for (int i = 1; i < System.Enum.GetValues(typeof(TreasureType.Type)).Length; i++)
        {
            closed.Add(Art());
            opened.Add(Art());
        }
        Set(manager, "closedTreasureTextures", closed);
        Set(manager, "openedTreasureTextures", opened);
    }

    // The flag box and the score box; each gets its own CrownTreasurePanel child from the scene load.
    public static void SetUpCrownTreasureManager(CrownTreasureManager manager)
    {
        List<CrownTreasureBox> boxes = new List<CrownTreasureBox>();
        foreach (bool isFlag in new[] { true, false })
        {
            CrownTreasureBox box = Child(TopScreen(), isFlag ? "FlagCrownTreasureBox" : "ScoreCrownTreasureBox").AddComponent<CrownTreasureBox>();
            box.isFlagTreasure = isFlag;
            boxes.Add(box);
        }
        Set(manager, "crownTreasureBoxes", boxes);
    }

    // One row template per mission slot: four regular missions and the daily one.
    public static void SetUpMissionPanel(MissionPanel panel)
    {
        List<MissionCell> templates = new List<MissionCell>();
        for (int i = 0; i < 5; i++)
        {
            GameObject row = Child(panel.transform, "MissionCell" + i);
            MissionCell cell = row.AddComponent<MissionCell>();
            templates.Add(cell);
            if (i == 4)
            {
                // The daily row carries the daily mission's title and countdown.
                Set(Child(row.transform, "DailyMissionPanel").AddComponent<DailyMissionPanel>(), "missionCell", cell);
            }
            row.SetActive(false);
        }
        Set(panel, "cellTemplates", templates);
    }

    // After the scene load (when the match's block prefab exists): every block and skill shape of the
    // progress screens that the scene load made blank gets the art lists of a drawn one; the deck cards
    // their drag-and-drop.
    public static void LoadAssets()
    {
        Block blockTemplate = null;
        foreach (Block block in SceneBuilder.Board.GetComponentsInChildren<Block>(true))
        {
            if (Get(block, "groups") is List<BlockGroup> groups && groups.Count > 0)
            {
                blockTemplate = block;
                break;
            }
        }
        SkillShape skillTemplate = null;
        foreach (GameObject root in new[] { SceneBuilder.Board, SceneBuilder.Canvas, SceneBuilder.Manager })
        {
            foreach (SkillShape shape in root.GetComponentsInChildren<SkillShape>(true))
            {
                if (skillTemplate == null && Get(shape, "groups") is List<SkillGroup> groups && groups.Count > 0)
                {
                    skillTemplate = shape;
                }
            }
        }
        foreach (Block block in SceneBuilder.Canvas.GetComponentsInChildren<Block>(true))
        {
            if (blockTemplate != null && Get(block, "groups") is List<BlockGroup> groups && groups.Count == 0)
            {
                Set(block, "groups", Get(blockTemplate, "groups"));
                Set(block, "banPrefab", Get(blockTemplate, "banPrefab"));
            }
        }
        foreach (SkillShape shape in SceneBuilder.Canvas.GetComponentsInChildren<SkillShape>(true))
        {
            if (skillTemplate != null && Get(shape, "groups") is List<SkillGroup> groups && groups.Count == 0)
            {
                Set(shape, "groups", Get(skillTemplate, "groups"));
            }
        }
        // The deck screen's cards are dragged onto one another; made after the scene load, which would
        // otherwise hand them to the board's empty drag fields.
        foreach (Card card in SceneBuilder.Canvas.GetComponentsInChildren<Card>(true))
        {
            card.gameObject.AddComponent<DragAndDropItem>();
            card.gameObject.AddComponent<DragAndDropCell>();
        }
    }

    private static Card NewCard(Transform parent, string name)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Image>();
        return go.AddComponent<Card>();
    }

    private static SkillCard NewSkillCard(Transform parent, string name)
    {
        return Child(parent, name).AddComponent<SkillCard>();
    }

    // The deck screen: the eight deck cards and the skill card, the collection's card templates, and
    // the card info popups.
    public static void SetUpDeckPanel(DeckPanel deckPanel)
    {
        BattleDeckPanel battleDeck = Child(deckPanel.transform, "BattleDeckPanel").AddComponent<BattleDeckPanel>();
        List<Card> deckCards = new List<Card>();
        for (int i = 0; i < 8; i++)
        {
            Card card = NewCard(battleDeck.transform, "Card" + i);
            card.isDeckCard = true;
            deckCards.Add(card);
        }
        Set(battleDeck, "cardList", deckCards);
        Set(battleDeck, "skillCard", NewSkillCard(battleDeck.transform, "SkillCard"));

        BlockCollectionPanel blocks = Child(deckPanel.transform, "BlockCollectionPanel").AddComponent<BlockCollectionPanel>();
        Card blockTemplate = NewCard(blocks.transform, "CardTemplate");
        blockTemplate.gameObject.SetActive(false);
        Set(blocks, "cardTemplate", blockTemplate);

        SkillCollectionPanel skills = Child(deckPanel.transform, "SkillCollectionPanel").AddComponent<SkillCollectionPanel>();
        SkillCard skillTemplate = NewSkillCard(skills.transform, "SkillCardTemplate");
        skillTemplate.gameObject.SetActive(false);
        Set(skills, "cardTemplate", skillTemplate);

        Child(deckPanel.transform, "CardExchange").AddComponent<CardExchange>();

        BlockDescriptionPanel description = Child(SceneBuilder.Canvas.transform, "BlockDescriptionPanel").AddComponent<BlockDescriptionPanel>();
        description.gameObject.SetActive(false);

        Child(SceneBuilder.Canvas.transform, "ProgressAssets").AddComponent<ProgressAssets>();
    }

    // The friend battle's own item panel, beside the CPU battle's one.
    public static void SetUpFriendPanel(FriendPanel friendPanel)
    {
        ItemPanel friendItemPanel = Child(SceneBuilder.Canvas.transform, "FriendItemPanel").AddComponent<ItemPanel>();
        friendItemPanel.isFriendBattle = true;
        friendItemPanel.gameObject.SetActive(false);
        Set(friendPanel, "friendItemPanel", friendItemPanel);
        FriendCell cellTemplate = Child(friendPanel.transform, "FriendCellTemplate").AddComponent<FriendCell>();
        cellTemplate.gameObject.SetActive(false);
        Set(friendPanel, "cellTemplate", cellTemplate);
        AndroidSegueManager segue = SceneBuilder.Manager.GetComponentInChildren<AndroidSegueManager>(true);
        if (segue != null)
        {
            Set(segue, "friendItemPanel", friendItemPanel);
        }
    }
}

public class ProgressAssets : MonoBehaviour
{
    void Awake()
    {
        ProgressScene.LoadAssets();
    }
}
