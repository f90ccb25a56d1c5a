using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side of a match: its block boxes, next box and skill box, its name, rating and colour,
/// the blocks it has left, and, for a CPU, the thinking that answers its turn.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Computer is the side played on this device (player 1); Opponent the other side.
    /// </summary>
    public enum PlayerType
    {
        Computer,
        Opponent,
    }

    /// <summary>
    /// Blocks each side places in a match.
    /// </summary>
    public const int BlockNumber = 8;

    [SerializeField]
    private List<BlockBox> blockBoxes = new List<BlockBox>();
    [SerializeField]
    private BlockBox nextBlockBox;
    [SerializeField]
    private SkillBox skillBox;
    [SerializeField]
    private CPULogic cpuLogic;

    public bool IsBlack { get; set; }
    public string PlayerName { get; set; }
    public string PlayerId { get; set; }
    public int Rating { get; set; }
    public global::PlayerType.ThinkType thinkType;
    public CPULevel.Type levelType;
    public int leftBlockNumber = BlockNumber;

    private bool isOnTurn;
    private int cpuMoveCount;

    public PlayerType playerType
    {
        get { return this == GameManager.Instance().Player1 ? PlayerType.Computer : PlayerType.Opponent; }
    }

    public List<BlockBox> BlockBoxes()
    {
        return blockBoxes;
    }

    public BlockBox NextBlockBox()
    {
        return nextBlockBox;
    }

    /// <summary>
    /// In a match the other side's blocks need the enemy-block item and a next block the next-block
    /// item bought before the battle; replays and watching show every block.
    /// </summary>
    public bool IsBlockShown(BlockBox box)
    {
        ItemSet items = ItemManager.Instance().GetItemSet();
        ModeManager.Mode mode = ModeManager.Instance().GetMode();
        return mode == ModeManager.Mode.Replay || mode == ModeManager.Mode.Watching
            || (playerType == PlayerType.Computer || items.IsItemEnable(ItemType.Type.VisibilityEnemyBlock))
            && (box != nextBlockBox || items.IsItemEnable(ItemType.Type.VisibilityNextBlock));
    }

    /// <summary>
    /// Deals this side's boxes and skill for a new match (colour and deal must be set before).
    /// </summary>
    public void Init()
    {
        StopAllCoroutines();
        isOnTurn = false;
        cpuMoveCount = 0;
        leftBlockNumber = BlockNumber;
        for (int i = 0; i < blockBoxes.Count; i++)
        {
            blockBoxes[i].Init(i);
        }
        nextBlockBox.Init(BlockBox.NextBoxIndex);
        skillBox.Init();
    }

    /// <summary>
    /// This side's turn starts: the board learns where its blocks and its skill may go.
    /// </summary>
    public void Ready()
    {
        isOnTurn = true;
        BoardManager.Instance().SetBlockInfo(BlockSets(), IsBlack);
        BoardManager.Instance().SetSkillInfo(SkillManager.Instance().GetSkill(IsBlack), IsBlack);
        skillBox.ButtonSetting();
    }

    public void OnEnd()
    {
        isOnTurn = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// A block of this side was placed; its turn is over.
    /// </summary>
    public void OnPlace()
    {
        isOnTurn = false;
        leftBlockNumber--;
    }

    public void OnUseSkill()
    {
        isOnTurn = false;
        skillBox.OnUseSkill();
    }

    public bool CanDrag()
    {
        return isOnTurn && thinkType == global::PlayerType.ThinkType.Human && playerType == PlayerType.Computer
            && ModeManager.Instance().GetMode() == ModeManager.Mode.Game
            && !SkillManager.Instance().IsUsingSkill();
    }

    public bool CanRotate()
    {
        return thinkType == global::PlayerType.ThinkType.Human && playerType == PlayerType.Computer;
    }

    public List<BlockSet> BlockSets()
    {
        List<BlockSet> sets = new List<BlockSet>();
        foreach (BlockBox box in blockBoxes)
        {
            Block block = box.currentBlock;
            sets.Add(new BlockSet(block.elements, block.blockElementGroup, block.direction, box.boxIndex));
        }
        return sets;
    }

    /// <summary>
    /// A replay sets the colour of each side for the state shown.
    /// </summary>
    public void ResetColor(bool isBlack)
    {
        IsBlack = isBlack;
    }

    public void ShowBlock(List<BlockCardTypeInfo> infoes)
    {
        for (int i = 0; i < blockBoxes.Count && i < infoes.Count; i++)
        {
            blockBoxes[i].Show(infoes[i]);
        }
        if (infoes.Count > blockBoxes.Count)
        {
            nextBlockBox.Show(infoes[blockBoxes.Count]);
        }
    }

    public void ShowSkill(SkillBattleInfo info)
    {
        skillBox.Show(info);
    }

    /// <summary>
    /// The CPU's turn: thinks on the worker thread, then places the chosen block or uses its
    /// skill; with no move left it gives up.
    /// </summary>
    public IEnumerator ThinkNext()
    {
        Player enemy = this == GameManager.Instance().Player1 ? GameManager.Instance().Player2 : GameManager.Instance().Player1;
        List<CellInfo> cellInfoes = new List<CellInfo>();
        foreach (CellInfo info in BoardManager.Instance().GetCellInfoes())
        {
            cellInfoes.Add(info.Clone());
        }

        CPULogic.TutorialState tutorialState = CPULogic.TutorialState.NoTutorial;
        if (TutorialBattleManager.Instance().IsBattleTutorial() && cpuMoveCount < 4)
        {
            tutorialState = (CPULogic.TutorialState)(cpuMoveCount + 1);
        }

        CPUAnswer answer = null;
        yield return cpuLogic.ThinkNextPlace2(
            IsBlack,
            BlockSets(),
            enemy.BlockSets(),
            SkillManager.Instance().GetSkillBattleInfo(IsBlack),
            SkillManager.Instance().GetSkillBattleInfo(!IsBlack),
            cellInfoes,
            levelType,
            leftBlockNumber,
            tutorialState,
            result => answer = result);

        if (!isOnTurn || GameManager.Instance().gameSetting.isFinished)
        {
            yield break;
        }

        if (answer != null && answer.answerType == CPUAnswer.AnswerType.SKILL)
        {
            isOnTurn = false;
            SkillManager.Instance().StartSkill();
            SkillManager.Instance().UseSkill(answer.skillInfo.points);
        }
        else if (answer != null && answer.answerType == CPUAnswer.AnswerType.BLOCK && answer.placeInfo != null)
        {
            isOnTurn = false;
            // A tutorial move ends with its block: after the skill of a step the same step is asked again.
            cpuMoveCount++;
            blockBoxes[answer.placeInfo.boxIndex].AutoPlace(answer.placeInfo);
        }
        else
        {
            GameManager.Instance().gameSetting.GiveUp(IsBlack);
        }
    }
}
