// The match part of the scene, as the Unity editor would have saved it: the two players with their
// block boxes, next box, skill box, score display and clock (under the game screen); and the assets the
// scene points at, which are not scene objects: the block prefab with one placeholder BlockGroup per
// shape type and the board's cell template. SceneBuilder's Setups table calls SetUpGameManager before
// the scene load; the assets are made by MatchAssets.Awake just after it, so the scene load never
// hands them to another script's empty field. MatchAssets sits on the Manager root, whose Awake runs
// first, so every script finds the assets (and the blocks of the screens their groups) in its Awake.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using static SceneBuilder;
using UnityEngine.UI;

public static class MatchScene
{
    public const float CellSize = 40f;

    // The players, their boxes and score displays; BlockManager's and SkillManager's box fields.
    public static void SetUpGameManager(GameManager gameManager)
    {
        GamePanel gamePanel = SceneBuilder.Canvas.GetComponentInChildren<GamePanel>(true);
        Transform parent = gamePanel != null ? gamePanel.transform : SceneBuilder.Canvas.transform;
        Player player1 = BuildPlayer("Player1", parent, PlayerType.Type.Player1, out PlayerUI ui1);
        Player player2 = BuildPlayer("Player2", parent, PlayerType.Type.Player2, out PlayerUI ui2);
        Set(gameManager, "player1", player1);
        Set(gameManager, "player2", player2);
        Set(gameManager, "player1UI", ui1);
        Set(gameManager, "player2UI", ui2);
        BattleTimeManager clocks = SceneBuilder.Manager.GetComponentInChildren<BattleTimeManager>(true);
        Set(clocks, "player1TimeText", Child(ui1.gameObject, "TimeText").AddComponent<Text>());
        Set(clocks, "player2TimeText", Child(ui2.gameObject, "TimeText").AddComponent<Text>());

        BlockManager blockManager = SceneBuilder.Manager.GetComponentInChildren<BlockManager>(true);
        if (blockManager != null)
        {
            Set(blockManager, "nextPlayer1Box", player1.NextBlockBox());
            Set(blockManager, "nextPlayer2Box", player2.NextBlockBox());
        }
        SkillManager skillManager = SceneBuilder.Manager.GetComponentInChildren<SkillManager>(true);
        if (skillManager != null)
        {
            Set(skillManager, "player1SkillBox", Get<SkillBox>(player1, "skillBox"));
            Set(skillManager, "player2SkillBox", Get<SkillBox>(player2, "skillBox"));
        }
        SceneBuilder.Manager.AddComponent<MatchAssets>();
    }

    // After the scene load: the assets, the players' score texts and the server's CPU opponents.
    public static void LoadAssets()
    {
        GameObject prefabs = Child(SceneBuilder.Board, "Prefabs");
        prefabs.SetActive(false);
        Block blockPrefab = BuildBlockPrefab(prefabs);
        // The blocks on the screens (shop offers, deck cards, ...) are instances of the block prefab.
        foreach (GameObject root in new[] { SceneBuilder.Manager, SceneBuilder.Canvas })
        {
            foreach (Block block in root.GetComponentsInChildren<Block>(true))
            {
                if (Get<List<BlockGroup>>(block, "groups").Count == 0)
                {
                    Set(block, "groups", Get<List<BlockGroup>>(blockPrefab, "groups"));
                    Set(block, "banPrefab", Get<GameObject>(blockPrefab, "banPrefab"));
                }
            }
        }
        GameManager gameManager = SceneBuilder.Manager.GetComponentInChildren<GameManager>(true);
        foreach (Player player in new[] { gameManager.Player1, gameManager.Player2 })
        {
            List<BlockBox> boxes = new List<BlockBox>(player.BlockBoxes());
            boxes.Add(player.NextBlockBox());
            foreach (BlockBox box in boxes)
            {
                Replace(box, "blockPrefab", blockPrefab);
            }
            // The score is parsed back from its text, so it starts as a number.
            Get<Text>(Get<PlayerUI>(gameManager, player == gameManager.Player1 ? "player1UI" : "player2UI"), "scoreText").text = "0";
        }
        DDCellCreator creator = SceneBuilder.Board.GetComponentInChildren<DDCellCreator>(true);
        if (creator != null)
        {
            SetUpCellCreator(creator, prefabs);
        }
        SetUpProfilePictures();
        SetUpResultButtons();
        SeedCpuOpponents();
    }

    public const int CpuOpponentNumber = 62;

    // The game server's opponents for CPU battles (users/ID1..ID62, read by DymmyFriend): a name and
    // the rating DymmyFriend gives each id. Written once into an empty server.
    private static void SeedCpuOpponents()
    {
        FirebasePath.GetUserIdRef("ID1").GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted || task.Result.Exists)
            {
                return;
            }
            DymmyFriend dummy = SceneBuilder.Manager.GetComponentInChildren<DymmyFriend>(true);
            MethodInfo rating = typeof(DymmyFriend).GetMethod("GetDummyRating", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            for (int id = 1; id <= CpuOpponentNumber; id++)
            {
                Dictionary<string, object> user = new Dictionary<string, object>();
                user[FirebasePath.UserNamePath] = DammyNameUtility.FormalDummyName();
                user[FirebasePath.UserRatingPath] = dummy != null ? (int)rating.Invoke(dummy, new object[] { id }) : 1000;
                FirebasePath.GetUserIdRef("ID" + id).SetValueAsync(user);
            }
        }, PlayerLoop.Scheduler);
    }

    // The result screen's buttons, as the editor binds them: the one shown after every match
    // (tutorialNextButton) closes the screen, retry opens the item panel.
    private static void SetUpResultButtons()
    {
        ResultPanel result = SceneBuilder.Canvas.GetComponentInChildren<ResultPanel>(true);
        Get<Button>(result, "tutorialNextButton").onClick.AddListener(result.CloseButtonClicked);
        Get<Button>(result, "retryButton").onClick.AddListener(result.RetryButtonClicked);
    }

    // The default profile pictures the inspector gives a player, and a CPU opponent, without one.
    private static void SetUpProfilePictures()
    {
        UserInfoManager userInfo = SceneBuilder.Manager.GetComponentInChildren<UserInfoManager>(true);
        if (userInfo != null)
        {
            userInfo.profileBigImageTexture = userInfo.profileBigImageTexture ?? new Texture2D(128, 128);
            userInfo.profileSmallImageTexture = userInfo.profileSmallImageTexture ?? new Texture2D(32, 32);
        }
        DymmyFriend dummy = SceneBuilder.Manager.GetComponentInChildren<DymmyFriend>(true);
        if (dummy != null && Get<Texture2D>(dummy, "noProfileImage") == null)
        {
            Set(dummy, "noProfileImage", new Texture2D(128, 128));
        }
    }

    // The cell template DDCellCreator copies 256 times, 16 a row, CellSize apart; the console's
    // board and drag commands read the cells through DDCellManager.
    private static void SetUpCellCreator(DDCellCreator creator, GameObject prefabs)
    {
        GameObject cells = Child(creator.gameObject, "Cells");
        GameObject template = Child(cells, "Cell");
        template.AddComponent<Image>();
        Cell cell = template.AddComponent<Cell>();
        DragAndDropCell ddCell = template.AddComponent<DragAndDropCell>();
        cell.ddCell = ddCell;
        GameObject ban = Child(prefabs, "Ban");
        ban.AddComponent<RawImage>();
        ban.AddComponent<Animator>();
        Set(cell, "banPrefab", ban);
        Set(cell, "highlightPrefab", Child(prefabs, "Highlight").AddComponent<RawImage>());
        template.SetActive(false);

        GameObject rightUpper = Child(cells, "RightUpper");
        rightUpper.transform.position = new Vector3(15 * CellSize, 0f, 0f);
        GameObject leftLower = Child(cells, "LeftLower");
        leftLower.transform.position = new Vector3(0f, 15 * CellSize, 0f);
        Replace(creator, "templateDDCell", ddCell);
        Replace(creator, "templateCell", cell);
        Replace(creator, "rightupper", rightUpper.transform);
        Replace(creator, "leftlower", leftLower.transform);
        Replace(creator, "bg", Child(cells, "Background").transform);
        SceneBuilder.BoardCell = (x, y) =>
            x >= 1 && x <= 16 && y >= 1 && y <= 16 ? DDCellManager.Instance().cells[(x - 1) * 16 + (y - 1)].gameObject : null;
        SceneBuilder.BoardText = BoardText;
    }

    private static string BoardText()
    {
        List<Cell> cells = DDCellManager.Instance().cells;
        StringBuilder text = new StringBuilder();
        for (int y = 16; y >= 1; y--)
        {
            for (int x = 1; x <= 16; x++)
            {
                CellInfo info = cells[(x - 1) * 16 + (y - 1)].cellInfo;
                char c = info.isBan ? 'F' : info.state == Cell.State.Black ? 'B' : info.state == Cell.State.White ? 'W' : '.';
                text.Append(c);
            }
            text.Append('\n');
        }
        return text.ToString();
    }

    private static Player BuildPlayer(string name, Transform parent, PlayerType.Type type, out PlayerUI ui)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        Player player = go.AddComponent<Player>();

        List<BlockBox> boxes = new List<BlockBox>();
        for (int i = 0; i < BlockManager.BlockSelectNumber; i++)
        {
            boxes.Add(BuildBox(go, "BlockBox" + i, player));
        }
        BlockBox next = BuildBox(go, "NextBlockBox", player);

        SkillBox skillBox = Child(go, "SkillBox").AddComponent<SkillBox>();
        Set(skillBox, "player", player);

        ui = Child(go, "PlayerUI").AddComponent<PlayerUI>();
        Set(ui, "playerType", type);

        Set(player, "blockBoxes", boxes);
        Set(player, "nextBlockBox", next);
        Set(player, "skillBox", skillBox);
        return player;
    }

    private static BlockBox BuildBox(GameObject owner, string name, Player player)
    {
        BlockBox box = Child(owner, name).AddComponent<BlockBox>();
        Set(box, "player", player);
        return box;
    }

    // A Block with one BlockGroup per shape type (as many images as the shape has squares, and the
    // drag item), kept under the inactive prefab holder.
    private static Block BuildBlockPrefab(GameObject prefabs)
    {
        GameObject blockObject = Child(prefabs, "Block");
        Block block = blockObject.AddComponent<Block>();
        List<BlockGroup> groups = new List<BlockGroup>();
        foreach (BlockType.ShapeType shape in Enum.GetValues(typeof(BlockType.ShapeType)))
        {
            GameObject groupObject = Child(prefabs, "BlockGroup" + shape);
            BlockGroup group = groupObject.AddComponent<BlockGroup>();
            groupObject.AddComponent<DragAndDropItem>();
            List<RawImage> images = new List<RawImage>();
            int squares = BlockType.BlockElements(shape, 0).Count;
            for (int i = 0; i < squares; i++)
            {
                images.Add(Child(groupObject, "Image" + i).AddComponent<RawImage>());
            }
            Set(group, "images", images);
            groups.Add(group);
        }
        Set(block, "groups", groups);
        GameObject ban = Child(prefabs, "BlockBan");
        ban.AddComponent<RawImage>();
        Set(block, "banPrefab", ban);
        return block;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    // Points a field at an asset in place of the blank object the scene load put there.
    private static void Replace(Component target, string name, Component value)
    {
        Component blank = Get<Component>(target, name);
        if (blank != null && blank.gameObject != target.gameObject)
        {
            UnityEngine.Object.Destroy(blank.gameObject);
        }
        Set(target, name, value);
    }

    private static T Get<T>(object target, string name)
    {
        return (T)Field(target.GetType(), name).GetValue(target);
    }
}

// Makes the match assets once the scene is loaded (see MatchScene).
public class MatchAssets : MonoBehaviour
{
    void Awake()
    {
        MatchScene.LoadAssets();
    }
}
