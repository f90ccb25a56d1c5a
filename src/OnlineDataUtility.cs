using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The messages of an online match, one JSON text per PunTurnManager move: each side's initial box
/// blocks and skill, its profile image, and each turn's placed block, used skill, give-up or
/// time-up. The Parse methods apply a message to this client's game for the side named by isBlack;
/// a spectator adds it to the watched record instead.
/// </summary>
public static class OnlineDataUtility
{
    private const string TurnBlock = "Block";
    private const string TurnSkill = "Skill";
    private const string TurnGiveup = "Giveup";
    private const string TurnTimeup = "Timeup";

    private class InitializeMessage
    {
        public List<BlockCardTypeInfo> boxBlocks = new List<BlockCardTypeInfo>();
        public BlockCardTypeInfo nextBlock;
        public SkillType.Type skillType;
        public int skillExp;
        public int skillCount;
    }

    private class ImageMessage
    {
        public int width;
        public int height;
        public TextureFormat format;
        public string data;
    }

    private class Point
    {
        public int x;
        public int y;
    }

    private class TurnMessage
    {
        public string kind;
        public int index;
        public int x;
        public int y;
        public Block.Direction direction;
        public BlockCardTypeInfo nextType;
        public SkillType.Type skillType;
        public List<Point> points;
    }

    public static string CreateSendMessageInitialize(bool isBlack)
    {
        InitializeMessage message = new InitializeMessage();
        for (int i = 0; i < BlockManager.BlockSelectNumber; i++)
        {
            message.boxBlocks.Add(BlockManager.Instance().BoxBlockType(i, isBlack));
        }
        message.nextBlock = BlockManager.Instance().NextBlockType(isBlack);
        Skill skill = SkillManager.Instance().GetSkill(isBlack);
        message.skillType = skill.type;
        message.skillExp = skill.exp;
        message.skillCount = SkillManager.Instance().SkillCount(isBlack);
        return JsonConvert.SerializeObject(message);
    }

    /// <summary>
    /// The sender's own colour needs nothing: its blocks and skill are already in place.
    /// </summary>
    public static void ParseAndProccessMessageInitialize(string json, bool isBlack)
    {
        InitializeMessage message = JsonConvert.DeserializeObject<InitializeMessage>(json);
        Skill skill = new Skill(message.skillType, message.skillExp);

        if (ModeManager.Instance().GetMode() == ModeManager.Mode.Watching)
        {
            foreach (BlockCardTypeInfo block in message.boxBlocks)
            {
                WatchingManager.Instance().AddBlockInfo(isBlack, block);
            }
            WatchingManager.Instance().AddBlockInfo(isBlack, message.nextBlock);
            WatchingManager.Instance().AddSkillInfo(isBlack, skill);
            return;
        }

        if (isBlack == GameManager.Instance().playerSetting.Player1IsBlack())
        {
            return;
        }

        // The box history of this colour was reset when matching began, so slots 0 to 2 and the
        // next block become the opponent's first four blocks.
        for (int i = 0; i < message.boxBlocks.Count; i++)
        {
            BlockManager.Instance().SetBoxBlockType(i, isBlack, message.boxBlocks[i]);
        }
        BlockManager.Instance().SetNextBoxBlockType(isBlack, message.nextBlock);
        SkillManager.Instance().SetSkill(isBlack, skill, message.skillCount);
    }

    public static string CreateSendMessageImage(Texture2D texture)
    {
        ImageMessage message = new ImageMessage();
        message.width = texture.width;
        message.height = texture.height;
        message.format = texture.format;
        message.data = Convert.ToBase64String(texture.GetRawTextureData());
        return JsonConvert.SerializeObject(message);
    }

    /// <summary>
    /// Both images, the own one included, are kept by colour for the connect screen.
    /// </summary>
    public static void ParseAndProccessMessageImage(string json, bool isBlack)
    {
        ImageMessage message = JsonConvert.DeserializeObject<ImageMessage>(json);
        Texture2D texture = new Texture2D(message.width, message.height, message.format, false);
        texture.LoadRawTextureData(Convert.FromBase64String(message.data));
        texture.Apply();
        BattleProfileManager.Instance().SetProfileImage(isBlack, texture);
    }

    /// <summary>
    /// nextType is the sender's next block after this placement.
    /// </summary>
    public static string CreateSendMessageTurnBlock(int index, int x, int y, Block.Direction direction, BlockCardTypeInfo nextType)
    {
        TurnMessage message = new TurnMessage();
        message.kind = TurnBlock;
        message.index = index;
        message.x = x;
        message.y = y;
        message.direction = direction;
        message.nextType = nextType;
        return JsonConvert.SerializeObject(message);
    }

    public static string CreateSendMessageTurnSkill(SkillInfo skillInfo)
    {
        TurnMessage message = new TurnMessage();
        message.kind = TurnSkill;
        message.skillType = skillInfo.type;
        message.points = new List<Point>();
        foreach (IntVector2 point in skillInfo.points)
        {
            message.points.Add(new Point() { x = point.x, y = point.y });
        }
        return JsonConvert.SerializeObject(message);
    }

    public static string CreateSendMessageTurnGiveup()
    {
        TurnMessage message = new TurnMessage();
        message.kind = TurnGiveup;
        return JsonConvert.SerializeObject(message);
    }

    public static string CreateSendMessageTurnTimeup()
    {
        TurnMessage message = new TurnMessage();
        message.kind = TurnTimeup;
        return JsonConvert.SerializeObject(message);
    }

    /// <summary>
    /// isBlack is the colour of the side that made the move.
    /// </summary>
    public static void ParseAndProccessMessageTurn(string json, bool isBlack)
    {
        TurnMessage message = JsonConvert.DeserializeObject<TurnMessage>(json);

        if (ModeManager.Instance().GetMode() == ModeManager.Mode.Watching)
        {
            // The watched record keeps the placed blocks and the blocks dealt; skills and the end
            // of the game are not part of it.
            if (message.kind == TurnBlock)
            {
                WatchingManager.Instance().AddRecordBlock(isBlack, message.x, message.y, message.direction, message.index);
                WatchingManager.Instance().AddBlockInfo(isBlack, message.nextType);
                WatchingManager.Instance().UpdateRecord();
            }
            return;
        }

        if (message.kind == TurnBlock)
        {
            // Placing moves the next block into the used slot and takes the reserved one as the
            // new next block, so both clients deal the same blocks.
            BlockManager.Instance().SetNextReserveBlockType(isBlack, message.nextType);
            GameManager.Instance().AutoBlockPlace(message.x, message.y, message.direction, message.index);
        }
        else if (message.kind == TurnSkill)
        {
            List<IntVector2> points = new List<IntVector2>();
            foreach (Point point in message.points)
            {
                points.Add(new IntVector2(point.x, point.y));
            }
            SkillManager.Instance().UseSkill(points);
        }
        else if (message.kind == TurnGiveup)
        {
            GameManager.Instance().gameSetting.GiveUp(isBlack);
        }
        else if (message.kind == TurnTimeup)
        {
            GameManager.Instance().gameSetting.TimeUp(isBlack);
        }
    }
}
