/*
 * Rebuilds every board position of a saved game for replay. Create starts from InitialState and
 * calls NextState on the last state until it returns null, so the list holds one GameState per
 * recorded action, either a block placement or a skill use. ReadyStateIndex decides whose turn it
 * is and advances the block and skill cursors. IsOnSkill then chooses whether the step replays a
 * skill or a block, and NextState applies it to cloned cells and hands, leaving earlier states
 * unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameState
{
    public int stateIndex;
    public GameRecord.RecordBlock recordBlock;
    public SkillInfo skillInfo;
    public List<CellInfo> cellInfoes = new List<CellInfo>();
    /// <summary>
    /// True when this step replays a skill; the following step then keeps the same side.
    /// </summary>
    public bool isUseSkill;

    /// <summary>
    /// Cursors into the record's per-colour block and skill lists; the block index also counts that
    /// colour's placements so far.
    /// </summary>
    public int blackBlockIndex;
    public int whiteBlockIndex;
    public int blackSkillIndex;
    public int whiteSkillIndex;
    public int leftBlackBlockNumber;
    public int leftWhiteBlockNumber;

    public List<BlockCardTypeInfo> blackInfoes = new List<BlockCardTypeInfo>();
    public List<BlockCardTypeInfo> whiteInfoes = new List<BlockCardTypeInfo>();
    public SkillBattleInfo blackSkillInfo = new SkillBattleInfo();
    public SkillBattleInfo whiteSkillInfo = new SkillBattleInfo();
    public GameRecord.RecordTime recordTime = new GameRecord.RecordTime();
    public bool isOnBlack = true;
}

public class GameStateCreator : MonoBehaviour
{
    #region creator
    public static List<GameState> Create(GameRecord record)
    {
        List<GameState> states = new List<GameState>();

        // A record with fewer than four box blocks for either colour can't fill the starting
        // hands, so it yields no states at all.
        if((record.blackBoxBlocks.Count < 4) || (record.whiteBoxBlocks.Count < 4))
        {
            return states;
        }

        //initial state
        GameState preState = InitialState(record);
        states.Add(preState);

        while(true)
        {
            GameState state = NextState(record, states[states.Count - 1]);

            if(state == null)
            {
                break;
            }
            states.Add(state);
        }
        return states;
    }

    static GameState InitialState(GameRecord record)
    {
        List<CellInfo> cells = BoardManager.Instance().InitialCellInfoes();

        GameState state = new GameState();
        state.cellInfoes = cells;
        // The first four box blocks of each colour form the starting hands; later ones are drawn
        // from index four onwards.
        state.blackInfoes = record.blackBoxBlocks.GetRange(0,4);
        state.whiteInfoes = record.whiteBoxBlocks.GetRange(0,4);
        state.stateIndex = 0;
        state.blackBlockIndex = 0;
        state.whiteBlockIndex = 0;
        state.blackSkillIndex = 0;
        state.whiteSkillIndex = 0;
        state.isOnBlack = true;
        state.isUseSkill = false;
        state.recordTime = record.initialTime;
        state.blackSkillInfo = new SkillBattleInfo(record.blackSkill, record.blackSkillCount);
        state.whiteSkillInfo = new SkillBattleInfo(record.whiteSkill, record.whiteSkillCount);
        state.leftBlackBlockNumber = Player.BlockNumber;
        state.leftWhiteBlockNumber = Player.BlockNumber;
        return state;
    }

    static bool IsOnSkill(GameRecord record, GameState state)
    {
        if(state.isOnBlack)
        {
            if(record.blackRecordSkills.Count <= 0) return false;
            if(record.blackRecordSkills.Count <= state.blackSkillIndex) return false;

            int index = record.blackRecordSkills[state.blackSkillIndex].index;

            // A skill belongs to this step when its stored index equals the side's current block
            // index, meaning it was used before that block was placed. A skill leaves the block
            // index unchanged, so several skills with the same index are replayed one after
            // another.
            return (state.blackBlockIndex == index);
        }
        else
        {
            if(record.whiteRecordSkills.Count <= 0) return false;
            if(record.whiteRecordSkills.Count <= state.whiteSkillIndex) return false;

            int index = record.whiteRecordSkills[state.whiteSkillIndex].index;

            return (state.whiteBlockIndex == index);
        }
    }

    public static GameState NextState(GameRecord record, GameState preState)
    {
        GameState state = ReadyStateIndex(record, preState);

        state.isUseSkill = IsOnSkill(record, state); 
        state.leftBlackBlockNumber = preState.leftBlackBlockNumber;
        state.leftWhiteBlockNumber = preState.leftWhiteBlockNumber;

        if(state.isOnBlack)
        {
            // The replay ends when the side to move has no recorded block left; this runs after
            // IsOnSkill, so a skill recorded after that side's last block is not replayed.
            if(record.blackRecordBlocks.Count <= state.blackBlockIndex)
            {
                return null;
            }
        }
        else
        {
            if(record.whiteRecordBlocks.Count <= state.whiteBlockIndex)
            {
                return null;
            }
        }

        state.recordBlock = (state.isOnBlack == false ? record.whiteRecordBlocks[state.whiteBlockIndex] : record.blackRecordBlocks[state.blackBlockIndex]);
        state.recordTime = state.recordBlock.recordTime;

        if(state.isUseSkill)
        {
            GameRecord.RecordSkill recordSkill = (state.isOnBlack == false ? record.whiteRecordSkills[state.whiteSkillIndex] : record.blackRecordSkills[state.blackSkillIndex]);
            state.recordTime = recordSkill.recordTime;

            BoardInfo created = BoardUtility.CreateBoardInfo(recordSkill.skillInfo, state.isOnBlack, CellInfo.Clone(preState.cellInfoes), true, true);
            state.cellInfoes = created.cells;
            state.skillInfo = (state.isOnBlack == false ? record.whiteRecordSkills[state.whiteSkillIndex].skillInfo : record.blackRecordSkills[state.blackSkillIndex].skillInfo);

            state.blackInfoes = BlockManager.Clone(preState.blackInfoes);
            state.whiteInfoes = BlockManager.Clone(preState.whiteInfoes);
        }
        else
        {
            CellInfo center = new CellInfo();
            center.x = state.recordBlock.x;
            center.y = state.recordBlock.y;
            center.isBan = false;

            BlockShapeTypeInfo shape = new BlockCardTypeInfo(state.recordBlock.cardType, state.recordBlock.cardExp).ShapeType();
            List<Block.BlockElement> elements = BlockType.BlockElements(shape.blockType, shape.banType);

            BoardInfo created = BoardUtility.CreateBoardInfo(center, elements, state.recordBlock.direction, state.isOnBlack, CellInfo.Clone(preState.cellInfoes), true, false);

            // 囲まれた石
            List<List<CellInfo>> surrounds = SurroundLogic.CalcSurround(created.cells, !state.isOnBlack);
            // Every cell in the groups CalcSurround returns is rewritten with the state the
            // ternary picks from the mover's colour before the cells are stored.
            foreach (List<CellInfo> list in surrounds)
            {
                foreach (CellInfo cell in list)
                {
                    created.SetCell(cell.x, cell.y, state.isOnBlack ? Cell.State.White : Cell.State.Black);
                }
            }

            state.cellInfoes = created.cells;
            state.blackInfoes = BlockManager.Clone(preState.blackInfoes);
            state.whiteInfoes = BlockManager.Clone(preState.whiteInfoes);

            if(state.isOnBlack)
            {
                // The used slot takes the last hand block, and the last slot draws the box block
                // four past the side's block index. Example: hand [A,B,C,D], box list
                // [A,B,C,D,E,…], first block played from box 1 gives [A,D,C,E]. The box list needs
                // at least blockIndex + 5 entries here.
                state.blackInfoes[state.recordBlock.boxIndex] = state.blackInfoes[state.blackInfoes.Count - 1];
                state.blackInfoes[state.blackInfoes.Count - 1] = record.blackBoxBlocks[state.blackBlockIndex + 4];
                state.leftBlackBlockNumber = (preState.leftBlackBlockNumber - 1);
            }
            else
            {
                state.whiteInfoes[state.recordBlock.boxIndex] = state.whiteInfoes[state.whiteInfoes.Count - 1];
                state.whiteInfoes[state.whiteInfoes.Count - 1] = record.whiteBoxBlocks[state.whiteBlockIndex + 4];
                state.leftWhiteBlockNumber = (preState.leftWhiteBlockNumber - 1);
            }
        }

        int blackSkillBonus = 0;
        int whiteSkillBonus = 0;
        if(state.isUseSkill)
        {
            // The skill used in this step is not yet counted in the skill index, so one more is
            // subtracted. Example: black skill count 3, first skill step gives 3 − 0 − 1 = 2 left;
            // the next step has index 1 and no bonus, still 2.
            if(state.isOnBlack)blackSkillBonus = 1;
            else whiteSkillBonus = 1;
        }
        state.blackSkillInfo = new SkillBattleInfo(record.blackSkill, record.blackSkillCount - state.blackSkillIndex - blackSkillBonus);
        state.whiteSkillInfo = new SkillBattleInfo(record.whiteSkill, record.whiteSkillCount - state.whiteSkillIndex - whiteSkillBonus);

        return state;
    }

    static GameState ReadyStateIndex(GameRecord record, GameState preState)
    {
        GameState state = new GameState();

        state.stateIndex = preState.stateIndex + 1;
        state.blackSkillIndex = preState.blackSkillIndex;
        state.whiteSkillIndex = preState.whiteSkillIndex;
        state.blackBlockIndex = preState.blackBlockIndex;
        state.whiteBlockIndex = preState.whiteBlockIndex;

        if(state.stateIndex == 1)
        {
            // Step 1 follows the initial state, so black moves and no cursor advances, because
            // nothing has been played yet.
            state.isOnBlack = true;
        }
        else
        {
            // After a skill the same side moves again and only its skill cursor advances; after a
            // block the turn passes and the side that placed it advances its block cursor.
            if(preState.isUseSkill)
            {
                state.isOnBlack = preState.isOnBlack;
                if(preState.isOnBlack)
                {
                    state.blackSkillIndex = preState.blackSkillIndex + 1;
                }
                else
                {
                    state.whiteSkillIndex = preState.whiteSkillIndex + 1;
                }
            }
            else
            {
                state.isOnBlack = !preState.isOnBlack;
                if(preState.isOnBlack)
                {
                    state.blackBlockIndex = preState.blackBlockIndex + 1;
                }
                else
                {
                    state.whiteBlockIndex = preState.whiteBlockIndex + 1;
                }
            }
        }

        return state;
    }
    #endregion
}
