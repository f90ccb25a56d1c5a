using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Online play through the Photon stand-in: this client is alone on the game server, so nobody ever
// joins its rooms. Each test starts as a player past the tutorial and the no-time-limit matches.
public class OnlineTests : GameTest
{
    public OnlineTests()
    {
        ObscuredPrefs.SetBool("TutorialFinishKey", true);
        PlayerLoop.Reset();
        SceneBuilder.Build();
        PlayerLoop.Step();
        OnLoop(() =>
        {
            for (int i = 0; i < NoLimitTimeBattleManager.Threshold; i++)
            {
                RecordManager.Instance().SetResult(true, RecordManager.ResultType.Victory, 0, 100f);
            }
            NoLimitTimeBattleManager.Instance().NotifyToUserAboutEndNoLimitTimeBattle();
        });
        Assert.True(WaitUntil(() => PhotonConnectManager.Instance().IsConnecting(), 3));
    }

    private void StartBattleFromTheItemPanel()
    {
        Run("tap TopPanel.BattleButtonClicked");
        Run("tap ItemPanel.BattleButtonClicked");
    }

    [Fact]
    public void ConnectsAfterStartAdoptsUserIdAndReconnects()
    {
        Wait(0.1f);
        Assert.Equal(PhotonNetwork.player.userId, UserInfoManager.Instance().GetUserId());

        OnLoop(() => PhotonServerStandIn.DropConnection());
        Assert.False(PhotonConnectManager.Instance().IsConnecting());
        Assert.True(WaitUntil(() => PhotonConnectManager.Instance().IsConnecting(), 3));
    }

    [Fact]
    public void RandomMatchWithNobodyJoiningFallsBackToACpuBattle()
    {
        StartBattleFromTheItemPanel();
        Assert.True(WaitUntil(() => PhotonNetwork.room != null, 2));
        Assert.Equal(ModeManager.Mode.Connect, ModeManager.Instance().GetMode());

        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Game, 12));
        Assert.Null(PhotonNetwork.room);
        Assert.Equal(PlayerType.ThinkType.CPU, GameManager.Instance().Player2.thinkType);
    }

    [Fact]
    public void FullServerAnswerFallsBackToACpuBattleAtOnce()
    {
        PhotonServerStandIn.Full = true;
        StartBattleFromTheItemPanel();
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Game, 5));
        Assert.Equal(PlayerType.ThinkType.CPU, GameManager.Instance().Player2.thinkType);
    }

    [Fact]
    public void OpponentsGiveUpMessageEndsTheMatchAsAWin()
    {
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Alice");
        Run("tap Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 3));
        StartBattleFromTheItemPanel();
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Game, 12));

        int wins = RecordManager.Instance().StraightVictory;

        // The message the opponent's PhotonBattleManager.MakeTurnGiveup sends, as it arrives here.
        PhotonPlayer opponent = new PhotonPlayer(false, 2, "Rival");
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerFinished(opponent, 5, OnlineDataUtility.CreateSendMessageTurnGiveup()));
        Wait(0.1f);
        Assert.Equal(ModeManager.Mode.Result, ModeManager.Instance().GetMode());
        Assert.Equal(wins + 1, RecordManager.Instance().StraightVictory);
    }

    [Fact]
    public void OpponentsInitialBlocksAndPlacedBlockReachThisBoard()
    {
        // This client plays white; the black opponent's turn-0 message sets up its side, as in
        // PhotonBattleManager's handshake, and the match starts with black to move.
        PhotonPlayer opponent = new PhotonPlayer(false, 2, "Rival");
        string initialize = null;
        OnLoop(() =>
        {
            BlockManager.Instance().Init();
            SkillManager.Instance().OnlineInitialize();
            GameManager.Instance().gameSetting.OnlineInitialize(false);
            initialize = OnlineDataUtility.CreateSendMessageInitialize(true);
        });
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(opponent, 0, initialize));
        OnLoop(() =>
        {
            GameManager.Instance().gameSetting.OnlineGameStart(false);
            ModeManager.Instance().SetMode(ModeManager.Mode.Game);
        });
        Assert.Equal(GameManager.GameState.OnPlayer2, GameManager.Instance().gameState);

        BlockCardTypeInfo next = new BlockCardTypeInfo(BlockType.CardType.Straight, 1);
        string move = OnlineDataUtility.CreateSendMessageTurnBlock(0, 8, 8, Block.Direction.Agree0, next);
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(opponent, 4, move));

        Assert.True(WaitUntil(() => GameManager.Instance().gameState == GameManager.GameState.OnPlayer1, 5));
        Assert.Equal(Cell.State.Black, BoardManager.Instance().GetCellInfo(8, 8).state);
        Assert.Equal(next.cardType, BlockManager.Instance().NextBlockType(true).cardType);
    }

    [Fact]
    public void FriendBattleWaitsInTheRoomNamedByBothIdsUntilCancelled()
    {
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Alice");
        Run("tap Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 3));
        string self = FirebaseLogin.CurrentUserId();

        // What the friend list does when a friend is picked.
        ItemPanel itemPanel = Find<ItemPanel>();
        OnLoop(() =>
        {
            itemPanel.isFriendBattle = true;
            itemPanel.SetUserFriendInfo(new UserFriend("0"), SceneBuilder.Canvas);
            itemPanel.Show(CPULevel.Type.Random);
        });
        Run("tap ItemPanel.BattleButtonClicked");
        Assert.True(WaitUntil(() => PhotonNetwork.room != null, 2));
        Assert.Equal("0_" + self, PhotonNetwork.room.name);

        // Nobody comes, and no CPU battle replaces a friend battle.
        Wait(6);
        Assert.Equal(ModeManager.Mode.Connect, ModeManager.Instance().GetMode());
        Run("tap ConnectPanel.OnBackButtonClicked");
        Assert.True(WaitUntil(() => PhotonNetwork.room == null, 2));
        Assert.Equal(ModeManager.Mode.Friend, ModeManager.Instance().GetMode());
    }

    [Fact]
    public void WatchedGamesMessagesRebuildItsRecord()
    {
        // The stand-in lists no rooms, so the room is one a watching cell would have been given;
        // the players' ids are left out as no PhotonPlayer here carries one.
        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
        properties[PhotonTagList.Player1Name] = "Black";
        properties[PhotonTagList.Player2Name] = "White";
        properties[PhotonTagList.Player1Rating] = 1200;
        properties[PhotonTagList.Player2Rating] = 1100;
        string blackInitialize = null;
        string whiteInitialize = null;
        OnLoop(() =>
        {
            BlockManager.Instance().Init();
            SkillManager.Instance().OnlineInitialize();
            blackInitialize = OnlineDataUtility.CreateSendMessageInitialize(true);
            whiteInitialize = OnlineDataUtility.CreateSendMessageInitialize(false);
            ModeManager.Instance().SetMode(ModeManager.Mode.Watching);
            WatchingManager.Instance().Initialize(new RoomInfo("watched", properties));
        });
        PhotonPlayer black = new PhotonPlayer(false, 2, "Black");
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(black, 0, blackInitialize));
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(black, 1, whiteInitialize));
        int states = ReplayManager.Instance().gameStates.Count;

        string move = OnlineDataUtility.CreateSendMessageTurnBlock(0, 8, 8, Block.Direction.Agree0, new BlockCardTypeInfo(BlockType.CardType.Straight, 1));
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(black, 4, move));
        Assert.Equal(states + 1, ReplayManager.Instance().gameStates.Count);
    }
}
