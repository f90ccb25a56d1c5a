/*
 * Plain data for one match: player details, chosen skills, raw scores and outcome, plus per-color
 * lists of placed blocks and used skills, each stamped with both players' remaining clock time.
 * GameRecordCreator fills one instance during play and hands it to GameRecordManager.
 */
using System.Collections.Generic;
using System;

public class GameRecord
{
    public int recordNumber;
    public enum ResultType
    {
        WinBlack,
        WinWhite,
        Draw,
    }
    public ResultType result;

    /// <summary>
    /// These flags are set by the creator's give-up, time-up and connection-loss result methods.
    /// The give-up and time-up paths clear connectionLoss, while the connection-loss path leaves
    /// the other two flags as they were.
    /// </summary>
    public bool finishOnWay;
    public bool timeUp;
    public bool connectionLoss;

    public DateTime date;
    public float handicap = 3.5f;
    public int blockNumber = 10;
    public int boardSize = 16;
    public RecordTime initialTime = new RecordTime(0,0);

    public PlayerInfo blackPlayerInfo = new PlayerInfo();
    public PlayerInfo whitePlayerInfo = new PlayerInfo();

    public Skill blackSkill;
    public Skill whiteSkill;
    public int blackSkillCount;
    public int whiteSkillCount;

    /// <summary>
    /// Raw points before komi; SetResult adds 3.5 to the black side only when choosing the winner.
    /// </summary>
    public int blackResult;
    public int whiteResult;
    public float komi = 3.5f;

    public List<RecordBlock> blackRecordBlocks = new List<RecordBlock>();
    public List<RecordBlock> whiteRecordBlocks = new List<RecordBlock>();

    public List<RecordSkill> blackRecordSkills = new List<RecordSkill>();
    public List<RecordSkill> whiteRecordSkills = new List<RecordSkill>();

    public List<BlockCardTypeInfo> blackBoxBlocks = new List<BlockCardTypeInfo>();
    public List<BlockCardTypeInfo> whiteBoxBlocks = new List<BlockCardTypeInfo>();

    public class PlayerInfo
    {
        public string name;
        public string id;
        public int rating;
        public PlayerType.ThinkType thinkType;
    }

    public class RecordTime
    {
        public float blackTime;
        public float whiteTime;

        public RecordTime()
        {
            this.blackTime = 0;
            this.whiteTime = 0;
        }

        public RecordTime(float _blackTime, float _whiteTime)
        {
            this.blackTime = _blackTime;
            this.whiteTime = _whiteTime;
        }
    }

    public class RecordBlock
    {
        public BlockType.CardType cardType;
        public int cardExp = 1;
        public int boxIndex;
        public int x;
        public int y;
        public Block.Direction direction;
        public RecordTime recordTime = new RecordTime(0, 0);
    }

    public class RecordSkill
    {
        /// <summary>
        /// Count of the same color's placed blocks at the moment the skill was used; for example, 3
        /// means it came after that color's third block.
        /// </summary>
        public int index;
        public SkillInfo skillInfo;
        public RecordTime recordTime = new RecordTime(0, 0);
    }
}
