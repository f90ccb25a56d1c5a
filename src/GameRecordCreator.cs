/*
 * Builds one GameRecord across a match. Init creates it. The player-info setters and
 * InitialTimeSet fill its header, the Add methods append each block placement or skill use stamped
 * with both clocks from BattleTimeManager, and a result method fills in the outcome. AddRecord
 * stores the record early with a provisional connection-loss outcome against Player1's color.
 * SaveRecordAndReset stores the final state and drops the record, after which every null-guarded
 * method does nothing until the next Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRecordCreator : MonoBehaviour
{
    private static GameRecordCreator manager;

    /// <summary>
    /// Null before Init and after SaveRecordAndReset; methods with a null guard return without
    /// effect in that state.
    /// </summary>
    private GameRecord currentRecord;

    /// <summary>
    /// Lazily finds the creator as a child component of the object tagged "Manager" and caches it.
    /// If nothing is found, null is returned and the search repeats on the next call.
    /// </summary>
    public static GameRecordCreator Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<GameRecordCreator>();
        }

        return manager;
    }

    public void Init()
    {
        currentRecord = new GameRecord();
        currentRecord.date = System.DateTime.Now;
    }

    /// <summary>
    /// Unlike the setters, this has no null guard, so it must follow Init. The online and CPU start
    /// paths call it right after BattleTimeManager.OnGameStart.
    /// </summary>
    public void InitialTimeSet()
    {
        currentRecord.initialTime = new GameRecord.RecordTime(
            BattleTimeManager.Instance().GetLeftTimeByColor(true),
            BattleTimeManager.Instance().GetLeftTimeByColor(false)
        );
    }

    public void SetBlackInfo(string _name, string _id, int _rating, PlayerType.ThinkType _thinkType, Skill _skill, int _skillCount)
    {
        if (currentRecord == null) return;
        currentRecord.blackPlayerInfo.name = _name;
        currentRecord.blackPlayerInfo.id = _id;
        currentRecord.blackPlayerInfo.rating = _rating;
        currentRecord.blackPlayerInfo.thinkType = _thinkType;

        currentRecord.blackSkill = _skill;
        currentRecord.blackSkillCount = _skillCount;
    }

    public void SetWhiteInfo(string _name,  string _id, int _rating, PlayerType.ThinkType _thinkType, Skill _skill, int _skillCount)
    {
        if (currentRecord == null) return;
        currentRecord.whitePlayerInfo.name = _name;
        currentRecord.whitePlayerInfo.id = _id;
        currentRecord.whitePlayerInfo.rating = _rating;
        currentRecord.whitePlayerInfo.thinkType = _thinkType;

        currentRecord.whiteSkill = _skill;
        currentRecord.whiteSkillCount = _skillCount;
    }

    public void AddBlackBlock(BlockType.CardType blockType, int cardExp, int boxIndex, int x, int y, Block.Direction direction)
    {
        if (currentRecord == null) return;

        var record = new GameRecord.RecordBlock();
        record.cardType = blockType;
        record.cardExp = cardExp;
        record.boxIndex = boxIndex;
        record.x = x;
        record.y = y;
        record.direction = direction;
        // Stamps the block with both remaining clocks: the value for true fills blackTime and the
        // value for false fills whiteTime, as in every other stamp in this class.
        record.recordTime = new GameRecord.RecordTime(
            BattleTimeManager.Instance().GetLeftTimeByColor(true),
            BattleTimeManager.Instance().GetLeftTimeByColor(false)
        );

        currentRecord.blackRecordBlocks.Add(record);
    }

    public void AddWhiteBlock(BlockType.CardType blockType, int cardExp, int boxIndex, int x, int y, Block.Direction direction)
    {
        if (currentRecord == null) return;

        var record = new GameRecord.RecordBlock();

        record.cardType = blockType;
        record.cardExp = cardExp;
        record.boxIndex = boxIndex;
        record.x = x;
        record.y = y;
        record.direction = direction;
        record.recordTime = new GameRecord.RecordTime(
            BattleTimeManager.Instance().GetLeftTimeByColor(true),
            BattleTimeManager.Instance().GetLeftTimeByColor(false)
        );

        currentRecord.whiteRecordBlocks.Add(record);
    }

    public void AddBlackSkill(SkillType.Type skillType, List<IntVector2> skillPoints)
    {
        if (currentRecord == null) return;

        var record = new GameRecord.RecordSkill();
        SkillInfo info = new SkillInfo();
        info.type = skillType;
        info.points = skillPoints;

        record.skillInfo = info;
        // If black has placed 3 blocks, index is 3, tying the skill to the point between black's
        // third and fourth block. The points list is stored as given, not copied.
        record.index = currentRecord.blackRecordBlocks.Count;
        record.recordTime = new GameRecord.RecordTime(
            BattleTimeManager.Instance().GetLeftTimeByColor(true),
            BattleTimeManager.Instance().GetLeftTimeByColor(false)
        );
        currentRecord.blackRecordSkills.Add(record);
    }

    public void AddWhiteSkill(SkillType.Type skillType, List<IntVector2> skillPoints)
    {
        if (currentRecord == null) return;

        var record = new GameRecord.RecordSkill();
        SkillInfo info = new SkillInfo();
        info.type = skillType;
        info.points = skillPoints;

        record.skillInfo = info;
        record.index = currentRecord.whiteRecordBlocks.Count;
        record.recordTime = new GameRecord.RecordTime(
            BattleTimeManager.Instance().GetLeftTimeByColor(true),
            BattleTimeManager.Instance().GetLeftTimeByColor(false)
        );
        currentRecord.whiteRecordSkills.Add(record);
    }

    public void SetBlackBox(List<BlockCardTypeInfo> blockTypes)
    {
        if (currentRecord == null) return;
        // Stores the passed list itself, so later changes to that list also show in the record.
        currentRecord.blackBoxBlocks = blockTypes;
    }

    public void SetWhiteBox(List<BlockCardTypeInfo> blockTypes)
    {
        if (currentRecord == null) return;
        currentRecord.whiteBoxBlocks = blockTypes;
    }

    /// <summary>
    /// The side that lost its connection loses: blackIsConnectionLoss true gives WinWhite. The
    /// timeUp and finishOnWay flags are not touched.
    /// </summary>
    public void SetConnectionLossResult(bool blackIsConnectionLoss, int black, int white)
    {
        if (currentRecord == null) return;
        currentRecord.blackResult = black;
        currentRecord.whiteResult = white;
        currentRecord.komi = 3.5f;
        currentRecord.connectionLoss = true;

        if (blackIsConnectionLoss)
        {
            currentRecord.result = GameRecord.ResultType.WinWhite;
        }
        else
        {
            currentRecord.result = GameRecord.ResultType.WinBlack;
        }
    }

    /// <summary>
    /// The side whose time ran out loses. connectionLoss is cleared so the provisional flag written
    /// by AddRecord does not remain.
    /// </summary>
    public void SetTimeUpResult(bool blackIsTimeup, int black, int white)
    {
        if (currentRecord == null) return;
        currentRecord.blackResult = black;
        currentRecord.whiteResult = white;
        currentRecord.komi = 3.5f;
        currentRecord.timeUp = true;
        currentRecord.connectionLoss = false;

        if (blackIsTimeup)
        {
            currentRecord.result = GameRecord.ResultType.WinWhite;
        }
        else
        {
            currentRecord.result = GameRecord.ResultType.WinBlack;
        }
    }

    /// <summary>
    /// The resigning side loses, and finishOnWay marks the early end; connectionLoss is cleared as
    /// in SetTimeUpResult.
    /// </summary>
    public void SetGiveUpResult(bool blackIsGiveup, int black, int white)
    {
        if (currentRecord == null) return;
        currentRecord.blackResult = black;
        currentRecord.whiteResult = white;
        currentRecord.komi = 3.5f;
        currentRecord.finishOnWay = true;
        currentRecord.connectionLoss = false;

        if (blackIsGiveup)
        {
            currentRecord.result = GameRecord.ResultType.WinWhite;
        }
        else
        {
            currentRecord.result = GameRecord.ResultType.WinBlack;
        }
    }

    public void SetResult(int black, int white)
    {
        if (currentRecord == null) return;
        currentRecord.blackResult = black;
        currentRecord.whiteResult = white;
        currentRecord.komi = 3.5f;
        currentRecord.connectionLoss = false;

        // Black gets a fixed 3.5 before comparison. Black 10 and white 13 gives 13.5 against 13,
        // so WinBlack. Black 10 and white 14 gives 13.5 against 14, so the second test sees 14 >
        // 10 and gives WinWhite.
        float blackScore = black + 3.5f;
        float whiteScore = white;

        if (blackScore > whiteScore)
        {
            currentRecord.result = GameRecord.ResultType.WinBlack;
        }
        else if (white > black)
        {
            currentRecord.result = GameRecord.ResultType.WinWhite;
        }
        else
        {
            currentRecord.result = GameRecord.ResultType.Draw;
        }
    }

    /// <summary>
    /// Called once the clocks have started. It copies the current block pools into the record and
    /// pre-fills a 0–0 connection-loss outcome against Player1's color before handing the record to
    /// GameRecordManager.AddRecord, so the record handed over already counts Player1 as the loser.
    /// </summary>
    public void AddRecord()
    {
        if (currentRecord != null)
        {
            SetBlackBox(BlockManager.Instance().allBlackBlocks);
            SetWhiteBox(BlockManager.Instance().allWhiteBlocks);
            SetConnectionLossResult(GameManager.Instance().Player1.IsBlack, 0, 0);

            GameRecordManager.Instance().AddRecord(currentRecord);
        }
    }

    /// <summary>
    /// Same preparation as AddRecord, but it passes the record to GameRecordManager.SaveRecord and
    /// keeps it for further play.
    /// </summary>
    public void SaveRecordOnWay()
    {
        if (currentRecord != null)
        {
            SetBlackBox(BlockManager.Instance().allBlackBlocks);
            SetWhiteBox(BlockManager.Instance().allWhiteBlocks);
            SetConnectionLossResult(GameManager.Instance().Player1.IsBlack, 0, 0);

            GameRecordManager.Instance().SaveRecord(currentRecord);
        }
    }

    /// <summary>
    /// Saves without touching the block pools or the result, so callers set those first. Clearing
    /// currentRecord afterwards turns later setters into no-ops until Init.
    /// </summary>
    public void SaveRecordAndReset()
    {
        if (currentRecord != null)
        {
            GameRecordManager.Instance().SaveRecord(currentRecord);
            currentRecord = null;
        }

    }
}
