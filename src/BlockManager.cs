/*
 * Keeps, for each colour, a box of three block types to choose from, one waiting next block, and a
 * history list of every block dealt, in dealing order. blackIndexes and whiteIndexes map each box
 * slot to its position in that history, and nextBlackIndex and nextWhiteIndex do the same for the
 * next block, so the Set methods can rewrite a block in both places at once. Init deals the box
 * and the next block through SelectNextType. OnPlace moves the next block into the used slot and
 * draws a new next block from the skill reserve, a fixed tutorial card or a random deck pick.
 */
using SampleClassLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlockManager : MonoBehaviour {

    private static BlockManager manager;
    /// <summary>
    /// Box size; also the history position of the first next block, since the box fills positions 0
    /// to 2.
    /// </summary>
    public const int BlockSelectNumber = 3;

    [SerializeField]
    private BlockBox nextPlayer1Box;
    [SerializeField]
    private BlockBox nextPlayer2Box;

    // boxにあるブロック
    private List<BlockCardTypeInfo> blackBlocks = new List<BlockCardTypeInfo>();
    private List<BlockCardTypeInfo> whiteBlocks = new List<BlockCardTypeInfo>();

    // boxにあるインデックス
    private List<int> blackIndexes = new List<int>();
    private List<int> whiteIndexes = new List<int>();

    // プレイヤーが使用する予定のブロック
    // boxから選択されるブロック
    private BlockCardTypeInfo nextBlackBlock;
    private BlockCardTypeInfo nextWhiteBlock;

    // プレイヤーが使用した順番に並んだブロック
    // 左下から使用した順
    public List<BlockCardTypeInfo> allBlackBlocks = new List<BlockCardTypeInfo>();
    public List<BlockCardTypeInfo> allWhiteBlocks = new List<BlockCardTypeInfo>();

    // 左端を中心に選択する際の全体的な位置
    private int nextBlackIndex;
    private int nextWhiteIndex;

    // Skillで予約したブロック
    private BlockCardTypeInfo nextReserveBlock;

    /// <summary>
    /// Looks up the component under the object tagged "Manager" on the first call and caches it in
    /// manager for later calls.
    /// </summary>
    public static BlockManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<BlockManager>();
        }
        return manager;
    }

    /// <summary>
    /// ディープコピー
    /// </summary>
    /// <param name="origin"></param>
    /// <returns></returns>
    public static List<BlockCardTypeInfo> Clone(List<BlockCardTypeInfo> origin)
    {
        // Returns a new list holding each element's Clone result in the same order; an empty
        // origin gives an empty list.
        List<BlockCardTypeInfo> cloneList = new List<BlockCardTypeInfo>();
        foreach (BlockCardTypeInfo block in origin)
        {
            cloneList.Add(block.Clone());
        }

        return cloneList;
    }

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// boxIndex が -1 でNexBlockを取る
    /// </summary>
    /// <param name="boxIndex"></param>
    /// <param name="isBlack"></param>
    /// <returns></returns>
    public BlockCardTypeInfo BoxBlockType(int boxIndex, bool isBlack)
    {
        // Any negative index selects the next block, not only -1; a non-negative index past the
        // three box slots throws from the List indexer.
        if (boxIndex < 0)
        {
            if (isBlack)
            {
                return nextBlackBlock;
            }
            else
            {
                return nextWhiteBlock;
            }
        }
        else
        {
            if (isBlack)
            {
                return blackBlocks[boxIndex];
            }
            else
            {
                return whiteBlocks[boxIndex];
            }
        }
    }

    public void SetBoxBlockType(int boxIndex, bool isBlack, BlockCardTypeInfo type)
    {

        if (isBlack)
        {
            // blackIndexes maps the slot to the history entry it was dealt at, so both stay in
            // step. Example: after Init and one OnPlace into slot 1, blackIndexes[1] is 3, so the
            // next line writes allBlackBlocks[3].
            blackBlocks[boxIndex] = type;
            allBlackBlocks[blackIndexes[boxIndex]] = type;
        }
        else
        {
            whiteBlocks[boxIndex] = type;
            allWhiteBlocks[whiteIndexes[boxIndex]] = type;
        }
    }

    public void SetNextReserveBlockType(bool isBlack, BlockCardTypeInfo type)
    {
        // Only one reserve slot exists, shared by both colours; the next OnPlace of either colour
        // consumes and clears it.
        nextReserveBlock = type;
    }

    public void SetNextBoxBlockType(bool isBlack, BlockCardTypeInfo type)
    {
        if (isBlack)
        {
            nextBlackBlock = type;
            // nextBlackIndex points at the history entry where the current next block was
            // appended, so the history shows the replacement.
            allBlackBlocks[nextBlackIndex] = type;
        }
        else
        {
            nextWhiteBlock = type;
            allWhiteBlocks[nextWhiteIndex] = type;
        }
    }

    public BlockCardTypeInfo NextBlockType(bool isBlack)
    {
        if (isBlack)
        {
            return nextBlackBlock;
        }
        else
        {
            return nextWhiteBlock;
        }
    }

    /// <summary>
    /// 初期の３つとその配置のIndexを登録
    /// </summary>
    /// <param name="isBlack"></param>
    public void Init(bool isBlack)
    {

        // Clears the history and the box, deals three box blocks and then the next block, and lays
        // out the history as box 0 to 2 followed by next at 3. BoxBlocks appends each pick to
        // blackBlocks before making the following pick, so the three box types are distinct and
        // the next block differs from all of them; the deck therefore needs at least four distinct
        // card types.
        if (isBlack)
        {
            allBlackBlocks.Clear();
            blackBlocks.Clear();
            BoxBlocks(isBlack);
            nextBlackBlock = SelectNextType(isBlack);

            foreach (var block in blackBlocks)
            {
                allBlackBlocks.Add(block);
            }

            blackIndexes = new List<int>() { 0, 1, 2 };
            allBlackBlocks.Add(nextBlackBlock);
            // Matches the position of the next block appended just above.
            nextBlackIndex = BlockSelectNumber;

        }
        else
        {
            allWhiteBlocks.Clear();
            whiteBlocks.Clear();
            BoxBlocks(isBlack);
            nextWhiteBlock = SelectNextType(isBlack);

            foreach (var block in whiteBlocks)
            {
                allWhiteBlocks.Add(block);
            }

            whiteIndexes = new List<int>() { 0, 1, 2 };
            allWhiteBlocks.Add(nextWhiteBlock);
            nextWhiteIndex = BlockSelectNumber;
        }


                // While the tutorial runs, both colours get a fixed deal from deck positions 0-2
                // for the box and 3 for next, replacing the random deal and its history. This runs
                // after either colour branch, so both boxes are rewritten each time.
                if (TutorialManager.Instance().IsTutorialFinish() == false)
                {
                    // The rebuilt layout is the same as above, box at history 0 to 2 and next at
                    // 3, so the indexes already set stay valid; each deck must hold at least four
                    // blocks.
                    Deck cpuDeck = CPUDeckManager.Instance().GetCPUDeck();
                    nextWhiteBlock = cpuDeck.blocks[BlockSelectNumber];
                    whiteBlocks.Clear();
                    whiteBlocks.Add(cpuDeck.blocks[0]);
                    whiteBlocks.Add(cpuDeck.blocks[1]);
                    whiteBlocks.Add(cpuDeck.blocks[2]);
                    allWhiteBlocks.Clear();
                    allWhiteBlocks.AddRange(whiteBlocks);
                    allWhiteBlocks.Add(nextWhiteBlock);
        
                    Deck playerDeck = DeckManager.Instance().GetCurrentDeck();
                    nextBlackBlock = playerDeck.blocks[BlockSelectNumber];

                    blackBlocks.Clear();
                    blackBlocks.Add(playerDeck.blocks[0]);
                    blackBlocks.Add(playerDeck.blocks[1]);
                    blackBlocks.Add(playerDeck.blocks[2]);
                    allBlackBlocks.Clear();
                    allBlackBlocks.AddRange(blackBlocks);
                    allBlackBlocks.Add(nextBlackBlock);
                }

    }

    public void Init()
    {
        Init(true);
        Init(false);
    }

    private BlockCardTypeInfo TutorialNextBlock()
    {
        Deck playerDeck = DeckManager.Instance().GetCurrentDeck();

        // Uses fixed deck position 5 of the player's current deck, and sets nextBlackBlock itself
        // as well as returning it.
        nextBlackBlock = playerDeck.blocks[5];
        return nextBlackBlock;
    }

    /// <summary>
    /// ブロックを置いた際に呼ばれる
    /// ４つ目をNextに登録する
    /// </summary>
    /// <param name="boxIndex"></param>
    /// <param name="isBlack"></param>
    public void OnPlace(int boxIndex, bool isBlack)
    {
        // The used slot takes over the next block and its history position, then a new next block
        // is appended to the history. Example: after Init, OnPlace(1, true) sets blackIndexes to
        // {0, 3, 2}, appends the new next at position 4 and sets nextBlackIndex to 4.
        if (isBlack)
        {
            blackBlocks[boxIndex] = nextBlackBlock;
            blackIndexes[boxIndex] = nextBlackIndex;

            // A block reserved by a skill takes priority over any draw and is cleared once used.
            if (nextReserveBlock != null)
            {
                nextBlackBlock = nextReserveBlock;
                nextReserveBlock = null;
            }
            else
            {
                // During the tutorial only the CanPutState3 step swaps in the fixed card; other
                // tutorial steps draw randomly.
                if (TutorialManager.Instance().IsTutorialFinish() == false)
                {
                    if (TutorialBattleManager.Instance().tutorialState == TutorialBattleManager.BattleTutorialState.CanPutState3)
                    {
                        nextBlackBlock = TutorialNextBlock();
                    }
                    else
                    {
                        nextBlackBlock = SelectNextType(isBlack);
                    }
                }
                else
                {
                    nextBlackBlock = SelectNextType(isBlack);
                }
            }

            allBlackBlocks.Add(nextBlackBlock);
            nextBlackIndex = allBlackBlocks.Count - 1;
        }
        else
        {
            whiteBlocks[boxIndex] = nextWhiteBlock;
            whiteIndexes[boxIndex] = nextWhiteIndex;

            if (nextReserveBlock != null)
            {
                nextWhiteBlock = nextReserveBlock;
                nextReserveBlock = null;
            }
            else
            {
                nextWhiteBlock = SelectNextType(isBlack);
            }

            allWhiteBlocks.Add(nextWhiteBlock);
            nextWhiteIndex = allWhiteBlocks.Count - 1;
        }
    }

    private List<BlockCardTypeInfo> BoxBlocks(bool isBlack)
    {
        List<BlockCardTypeInfo> boxBlocks = new List<BlockCardTypeInfo>();
        for (int i = 0; i < BlockSelectNumber; i++)
        {
            BlockCardTypeInfo info = SelectNextType(isBlack);
            boxBlocks.Add(info);

            if (isBlack)
            {
                blackBlocks.Add(info);
            }
            else
            {
                whiteBlocks.Add(info);
            }
        }

        return boxBlocks;
    }

    private BlockCardTypeInfo SelectNextType(bool isBlack)
    {
        Deck deck;
        // The CPU deck is used only when player 2 is a CPU and the requested colour is not player
        // 1's. Example: with player 1 black and a CPU player 2, white draws from the CPU deck and
        // black from the current deck; with a human player 2, both colours draw from the current
        // deck.
        if ((GameManager.Instance().playerSetting.GetPlayer(false).thinkType == PlayerType.ThinkType.CPU)
            && (GameManager.Instance().playerSetting.Player1IsBlack() != isBlack))
        {
            deck = CPUDeckManager.Instance().GetCPUDeck();
        }
        else
        {
            deck = DeckManager.Instance().GetCurrentDeck();
        }

        List<BlockCardTypeInfo> candidates = new List<BlockCardTypeInfo>();

        for (int i = 0; i < deck.blocks.Count; i++)
        {
            BlockCardTypeInfo block = deck.blocks[i];

            // もし、
            // すでに今作っているブロックのどれかの仲間なら、選択肢から除く
            if (isBlack)
            {
                // Matching is by cardType, so every deck entry sharing a type with any box block
                // is dropped, duplicates included; the next block is not checked.
                if (blackBlocks.Exists(boxBlock => boxBlock.cardType == block.cardType))
                {
                    continue;
                }
            }
            else
            {
                if (whiteBlocks.Exists(boxBlock => boxBlock.cardType == block.cardType))
                {
                    continue;
                }
            }

            candidates.Add(block);
        }


        // An empty list, where every deck type is already in the box, fails here.
        BlockCardTypeInfo next = candidates[UnityEngine.Random.Range(0, candidates.Count)];

        return next;
    }
}
