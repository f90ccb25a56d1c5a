/*
 * Builds the game record a spectator watches and hands it to ReplayManager. Initialize starts a
 * fresh record from the room's custom properties, treating Player1 as black and Player2 as white.
 * The Add methods then fill in boxes, skills and placed blocks for each side, and StartWatching
 * and UpdateRecord pass the record on. PhotonBattleManager calls StartWatching once the white
 * initialize message arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.Purchasing;
using UnityEngine.Monetization;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.Utils;
using ArabicSupport;

public class WatchingManager : MonoBehaviour
{
    static private WatchingManager manager;
    private GameRecord currentRecord = new GameRecord();

    static public WatchingManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<WatchingManager>();
        }
        return manager;
    }

    public void Initialize(RoomInfo roomInfo)
    {
        // Replaces any earlier record, so data added before this call is dropped.
        currentRecord = new GameRecord();
        currentRecord.blackPlayerInfo.name = (string)roomInfo.customProperties[PhotonTagList.Player1Name];
        currentRecord.whitePlayerInfo.name = (string)roomInfo.customProperties[PhotonTagList.Player2Name];
        currentRecord.blackPlayerInfo.id = (string)roomInfo.customProperties[PhotonTagList.Player1Id];
        currentRecord.whitePlayerInfo.id = (string)roomInfo.customProperties[PhotonTagList.Player2Id];
        // Ratings are unboxed directly, so the room property must hold an int; any other numeric
        // type throws InvalidCastException.
        currentRecord.blackPlayerInfo.rating = (int)roomInfo.customProperties[PhotonTagList.Player1Rating];
        currentRecord.whitePlayerInfo.rating = (int)roomInfo.customProperties[PhotonTagList.Player2Rating];
        currentRecord.blackPlayerInfo.thinkType = PlayerType.ThinkType.Human;
        currentRecord.whitePlayerInfo.thinkType = PlayerType.ThinkType.Human;
    }

    public void UpdateRecord()
    {
        ReplayManager.Instance().UpdateRecord(currentRecord);
    }

    public void AddRecordBlock(bool isBlack, int x, int y, Block.Direction direction, int boxIndex)
    {
        List<GameState> states = ReplayManager.Instance().gameStates;
        // Card type and experience come from the newest replay state, so ReplayManager must
        // already hold at least one state, and boxIndex must fall inside that side's list.
        GameState lastState = states[states.Count - 1];
        GameRecord.RecordBlock recordBlock = new GameRecord.RecordBlock();
        if (isBlack)
        {
            BlockCardTypeInfo info = lastState.blackInfoes[boxIndex];
            recordBlock.cardType = info.cardType;
            recordBlock.cardExp = info.cardExp;
        }
        else
        {
            BlockCardTypeInfo info = lastState.whiteInfoes[boxIndex];
            recordBlock.cardType = info.cardType;
            recordBlock.cardExp = info.cardExp;
        }

        recordBlock.x = x;
        recordBlock.y = y;
        recordBlock.direction = direction;
        recordBlock.boxIndex = boxIndex;

        if (isBlack)
        {
            currentRecord.blackRecordBlocks.Add(recordBlock);
        }
        else
        {
            currentRecord.whiteRecordBlocks.Add(recordBlock);
        }
    }

    /// <summary>
    /// Boxes are appended in call order, separately for each side.
    /// </summary>
    public void AddBlockInfo(bool isBlack, BlockCardTypeInfo block)
    {
        if (isBlack)
        {
            currentRecord.blackBoxBlocks.Add(block);
        }
        else
        {
            currentRecord.whiteBoxBlocks.Add(block);
        }
    }

    /// <summary>
    /// Each side keeps one skill; a later call overwrites the earlier one.
    /// </summary>
    public void AddSkillInfo(bool isBlack, Skill skill)
    {
        if (isBlack)
        {
            currentRecord.blackSkill = skill;
        }
        else
        {
            currentRecord.whiteSkill = skill;
        }
    }

    public void StartWatching()
    {
        ReplayManager.Instance().SetRecord(currentRecord);
    }
}
