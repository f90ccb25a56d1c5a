/*
 * Tests online play, with PhotonServerStandIn playing any other client by hand and Firebase paths
 * written directly for the friend list. The base constructor rebuilds the scene and, when asked,
 * records enough victories to pass the no-time-limit matches. It then waits for the Photon
 * connection, so every test starts connected. A full match comes from SignIn, a random-match room,
 * and the rival's join followed by its two handshake messages at turns 1 and 3. After that, each
 * move is sent as a message built by OnlineDataUtility. The watching test skips the room and hands
 * messages straight to PhotonBattleManager.OnPlayerMove and OnPlayerFinished, then reads the
 * states ReplayManager builds from them.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Online play through the Photon stand-in: this client is alone on the game server, so nobody
// joins its rooms unless a test plays the other client by hand (PhotonServerStandIn). Each test
// starts as a player past the tutorial, and unless told otherwise past the no-time-limit matches.
public abstract class OnlineTestBase : GameTest
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this set-up runs before every test.
    /// </summary>
    protected OnlineTestBase(bool pastBeginnerPeriod)
    {
        ObscuredPrefs.SetBool("TutorialFinishKey", true);
        PlayerLoop.Reset();
        SceneBuilder.Build();
        PlayerLoop.Step();
        // The victories are recorded inside the loop, as many as
        // NoLimitTimeBattleManager.Threshold. The end of the no-time-limit matches is then
        // notified in the same pass, so no test in the derived class meets the notice.
        if (pastBeginnerPeriod)
        {
            OnLoop(() =>
            {
                for (int i = 0; i < NoLimitTimeBattleManager.Threshold; i++)
                {
                    RecordManager.Instance().SetResult(true, RecordManager.ResultType.Victory, 0, 100f);
                }
                NoLimitTimeBattleManager.Instance().NotifyToUserAboutEndNoLimitTimeBattle();
            });
        }
        // The connection comes up over later frames after the build.
        Assert.True(WaitUntil(() => PhotonConnectManager.Instance().IsConnecting(), 3));
    }

    protected void SignIn()
    {
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Alice");
        Run("tap Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 3));
    }

    /// <summary>
    /// Bob (firebase id "0") is on the signed-in player's friend list on the server; the friend
    /// screen lists him and his row is picked.
    /// </summary>
    protected void PickFriendBob()
    {
        // The signed-in player's id is read before the writes, so the friend entry goes under this
        // user.
        string self = FirebaseLogin.CurrentUserId();
        OnLoop(() =>
        {
            FirebasePath.GetUserIdRef("0").Child(FirebasePath.UserNamePath).SetValueAsync("Bob");
            FirebasePath.GetUserIdRef("0").Child(FirebasePath.UserRatingPath).SetValueAsync(1000);
            // Bob's name and rating are written before the friend entry, so the friend screen can
            // fill his row.
            FirebasePath.GetUserIdRef(self).Child(FirebasePath.UserFriendsPath).Child("0").SetValueAsync("u");
        });
        Run("tap FooterPanel.FriendButtonClicked");
        // The friend row's info arrives asynchronously. The row is picked only after a cell
        // reports gotFriendInfo.
        Assert.True(WaitUntil(() => Find<FriendPanel>().GetComponentsInChildren<FriendCell>().Any(c => c.gotFriendInfo), 3));
        Run("tap FriendCell.FriendButtonClicked");
    }
}

public class OnlineTests : OnlineTestBase
{
    /// <summary>
    /// Passes true, so every test here starts past the no-time-limit matches.
    /// </summary>
    public OnlineTests() : base(true)
    {
    }

    /// <summary>
    /// Uses the GameManager singleton instead of a scene lookup.
    /// </summary>
    private static GameManager Game
    {
        get { return GameManager.Instance(); }
    }

    private void StartBattleFromTheItemPanel()
    {
        Run("tap TopPanel.BattleButtonClicked");
        Run("tap ItemPanel.BattleButtonClicked");
    }

    /// <summary>
    /// The turn number of the PunTurnManager in the scene. The handshake and each move advance it,
    /// as the checks below rely on.
    /// </summary>
    private int Turn()
    {
        return Find<PunTurnManager>().Turn;
    }

    /// <summary>
    /// A random match that the rival joins: this client made the room, so it is the master and
    /// plays black. The rival answers the handshake as its PhotonBattleManager would: its set-up
    /// at turn 1, its profile image at turn 3.
    /// </summary>
    private PhotonPlayer StartOnlineMatchAgainstRival()
    {
        SignIn();
        StartBattleFromTheItemPanel();
        // A random match creates a room, and this client waits in it as the only member.
        Assert.True(WaitUntil(() => PhotonNetwork.room != null, 2));
        PhotonPlayer rival = PhotonServerStandIn.OtherClient("Rival", "rival-id", 1300);
        OnLoop(() => PhotonServerStandIn.OpponentJoins(rival));

        // The rival's set-up is sent only once turn 1 is reached, and its image only at turn 3, so
        // each message arrives at the turn that expects it.
        Assert.True(WaitUntil(() => Turn() == 1, 2));
        OnLoop(() => PhotonServerStandIn.OpponentMoves(rival, OnlineDataUtility.CreateSendMessageInitialize(false), false));
        Assert.True(WaitUntil(() => Turn() == 3, 2));
        // A 3 by 5 texture: the later check that the profile image height is 5 shows that this
        // image was received.
        OnLoop(() => PhotonServerStandIn.OpponentMoves(rival, OnlineDataUtility.CreateSendMessageImage(new Texture2D(3, 5)), false));

        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Game, 5));
        return rival;
    }

    private void PlaceABlock()
    {
        // The same readiness check the CPU tests use, with a shorter limit because no CPU is
        // thinking here.
        Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer1 && Game.Player1.CanDrag()
            && Game.Player1.BlockBoxes()[0].currentBlock != null
            && Game.Player1.BlockBoxes()[0].currentBlock.GetComponentInChildren<DragAndDropItem>().enabled, 5));
        CellInfo cell = BoardManager.Instance().PlacableCellList(0).First(c => c.isPlacable);
        Run("drag BlockBox " + cell.x + " " + cell.y);
        Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer2, 5));
    }

    [Fact]
    public void ConnectsAfterStartAdoptsUserIdAndReconnects()
    {
        // The short wait gives the started connection time to hand its user id over.
        Wait(0.1f);
        Assert.Equal(PhotonNetwork.player.userId, UserInfoManager.Instance().GetUserId());

        OnLoop(() => PhotonServerStandIn.DropConnection());
        // The drop is seen at once, and the reconnect follows within the limit.
        Assert.False(PhotonConnectManager.Instance().IsConnecting());
        Assert.True(WaitUntil(() => PhotonConnectManager.Instance().IsConnecting(), 3));
    }

    [Fact]
    public void RandomMatchWithNobodyJoiningFallsBackToACpuBattle()
    {
        StartBattleFromTheItemPanel();
        Assert.True(WaitUntil(() => PhotonNetwork.room != null, 2));
        // The match is still looking for a rival, so the mode stays Connect while the room is
        // open.
        Assert.Equal(ModeManager.Mode.Connect, ModeManager.Instance().GetMode());

        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Game, 12));
        // The fallback leaves the room, and a CPU takes the second seat.
        Assert.Null(PhotonNetwork.room);
        Assert.Equal(PlayerType.ThinkType.CPU, Game.Player2.thinkType);
    }

    [Fact]
    public void FullServerAnswerFallsBackToACpuBattleAtOnce()
    {
        // This makes the server refuse the join as full, so the fallback needs no waiting period.
        PhotonServerStandIn.Full = true;
        StartBattleFromTheItemPanel();
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Game, 5));
        Assert.Equal(PlayerType.ThinkType.CPU, Game.Player2.thinkType);
    }

    [Fact]
    public void OnlineMatchStartsAfterTheHandshakeAndBlocksPassBetweenTheSides()
    {
        StartOnlineMatchAgainstRival();
        Assert.True(Game.Player1.IsBlack);
        Assert.Equal(PlayerType.ThinkType.Human, Game.Player2.thinkType);
        // GetName(false) reads the white side's name, which is the rival's.
        Assert.Equal("Rival", Game.playerSetting.GetName(false));
        Assert.Equal(1300, Game.Player2.Rating);
        Assert.Equal(5, BattleProfileManager.Instance().GetProfileImage(false).height);

        // This side's block goes out as the turn-4 move and opens turn 5 for the rival's answer.
        Assert.Equal(4, Turn());
        PlaceABlock();
        Assert.Equal(5, Turn());
        Assert.Equal(Player.BlockNumber - 1, Game.Player1.leftBlockNumber);

        // While the rival thinks, only white's clock runs here.
        float black = BattleTimeManager.Instance().GetLeftTimeByColor(true);
        Wait(0.3f);
        Assert.Equal(black, BattleTimeManager.Instance().GetLeftTimeByColor(true));
        Assert.True(BattleTimeManager.Instance().GetLeftTimeByColor(false) < BattleTimeManager.LimitTime);

        string before = SceneBuilder.BoardText();
        string move = null;
        // The rival's move is built inside the loop from this board's first placeable cell for box
        // 0, so it is valid here.
        OnLoop(() =>
        {
            CellInfo cell = BoardManager.Instance().PlacableCellList(0).First(c => c.isPlacable);
            move = OnlineDataUtility.CreateSendMessageTurnBlock(0, cell.x, cell.y, Block.Direction.Agree0, new BlockCardTypeInfo(BlockType.CardType.Straight, 1));
        });
        // The only other player in the room is the rival.
        PhotonPlayer rival = PhotonNetwork.otherPlayers[0];
        OnLoop(() => PhotonServerStandIn.OpponentMoves(rival, move, false));
        Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer1, 5));
        // Only the white count is compared: the rival's block must add at least one white cell.
        Assert.True(SceneBuilder.BoardText().Count(c => c == 'W') > before.Count(c => c == 'W'));
        Assert.Equal(Player.BlockNumber - 1, Game.Player2.leftBlockNumber);
        float white = BattleTimeManager.Instance().GetLeftTimeByColor(false);
        Wait(0.3f);
        // With the turn back on this side, white's clock no longer runs.
        Assert.Equal(white, BattleTimeManager.Instance().GetLeftTimeByColor(false));
    }

    [Fact]
    public void OpponentsSkillIsUsedOnThisBoardAndItsBlockFollowsIt()
    {
        PhotonPlayer rival = StartOnlineMatchAgainstRival();
        PlaceABlock();
        // The white side's skill count before the rival uses its skill.
        int count = SkillManager.Instance().SkillCount(false);

        // What the rival's GameManager.OnUseSkill hands to MakeTurnSkill: its skill and the target.
        SkillInfo skillInfo = new SkillInfo();
        skillInfo.type = SkillManager.Instance().GetSkill(false).type;
        // The rival's skill targets (8,9), one of the two start cells.
        skillInfo.points = new System.Collections.Generic.List<IntVector2>() { new IntVector2(8, 9) };
        // Sent with false, as an ordinary move. The give-up and time-up messages below are sent
        // with true, as finishing moves.
        OnLoop(() => PhotonServerStandIn.OpponentMoves(rival, OnlineDataUtility.CreateSendMessageTurnSkill(skillInfo), false));

        Assert.True(WaitUntil(() => SkillManager.Instance().SkillCount(false) == count - 1, 5));
        // The skill keeps the turn with the rival, so its block message can follow as the next
        // move.
        Assert.Equal(GameManager.GameState.OnPlayer2, Game.gameState);

        string move = null;
        OnLoop(() =>
        {
            CellInfo cell = BoardManager.Instance().PlacableCellList(0).First(c => c.isPlacable);
            move = OnlineDataUtility.CreateSendMessageTurnBlock(0, cell.x, cell.y, Block.Direction.Agree0, new BlockCardTypeInfo(BlockType.CardType.Straight, 1));
        });
        OnLoop(() => PhotonServerStandIn.OpponentMoves(rival, move, false));
        Assert.True(WaitUntil(() => Game.gameState == GameManager.GameState.OnPlayer1, 5));
        Assert.Equal(Player.BlockNumber - 1, Game.Player2.leftBlockNumber);
    }

    [Fact]
    public void OpponentsGiveUpMessageEndsTheMatchAsAWin()
    {
        PhotonPlayer rival = StartOnlineMatchAgainstRival();
        int wins = RecordManager.Instance().GetTotalResult(true, RecordManager.ResultType.Victory);

        // MakeTurnGiveup sends its message as the rival's finishing move.
        OnLoop(() => PhotonServerStandIn.OpponentMoves(rival, OnlineDataUtility.CreateSendMessageTurnGiveup(), true));
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Result, 2));
        // The win is written asynchronously, so the count is polled until it rises by one.
        Assert.True(WaitUntil(() => RecordManager.Instance().GetTotalResult(true, RecordManager.ResultType.Victory) == wins + 1, 5));
        // Ending the match also leaves the room.
        Assert.True(WaitUntil(() => PhotonNetwork.room == null, 2));
    }

    [Fact]
    public void OpponentsTimeUpMessageEndsTheMatchAsAWin()
    {
        PhotonPlayer rival = StartOnlineMatchAgainstRival();
        // A block is played first, so the time-up comes in mid-match rather than right after the
        // handshake.
        PlaceABlock();
        int wins = RecordManager.Instance().GetTotalResult(true, RecordManager.ResultType.Victory);

        OnLoop(() => PhotonServerStandIn.OpponentMoves(rival, OnlineDataUtility.CreateSendMessageTurnTimeup(), true));
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Result, 2));
        Assert.True(WaitUntil(() => RecordManager.Instance().GetTotalResult(true, RecordManager.ResultType.Victory) == wins + 1, 5));
    }

    [Fact]
    public void OpponentLeavingMidMatchEndsItAsItsConnectionLoss()
    {
        PhotonPlayer rival = StartOnlineMatchAgainstRival();
        int wins = RecordManager.Instance().GetTotalResult(true, RecordManager.ResultType.Victory);

        OnLoop(() => PhotonServerStandIn.OpponentLeaves(rival));
        // The result screen appears within the same loop pass as the leave, with no wait.
        Assert.Equal(ModeManager.Mode.Result, ModeManager.Instance().GetMode());
        // The seat keeps its human player instead of being handed to a CPU.
        Assert.Equal(PlayerType.ThinkType.Human, Game.Player2.thinkType);
        Assert.True(WaitUntil(() => RecordManager.Instance().GetTotalResult(true, RecordManager.ResultType.Victory) == wins + 1, 5));
    }

    [Fact]
    public void LosingTheConnectionAfterABlockEndsTheMatchAsThisSidesLoss()
    {
        StartOnlineMatchAgainstRival();
        PlaceABlock();
        int defeats = RecordManager.Instance().GetTotalResult(true, RecordManager.ResultType.Defeat);

        // A connection loss after a move is recorded as this side's defeat.
        OnLoop(() => PhotonServerStandIn.DropConnection());
        Assert.Equal(ModeManager.Mode.Result, ModeManager.Instance().GetMode());
        Assert.True(WaitUntil(() => RecordManager.Instance().GetTotalResult(true, RecordManager.ResultType.Defeat) == defeats + 1, 5));
        // The client reconnects by itself after the loss.
        Assert.True(WaitUntil(() => PhotonConnectManager.Instance().IsConnecting(), 3));
    }

    [Fact]
    public void FriendBattleWaitsInTheRoomNamedByBothIdsAndTimesOutToTheFriendScreen()
    {
        SignIn();
        string self = FirebaseLogin.CurrentUserId();
        PickFriendBob();
        Run("tap ItemPanel.BattleButtonClicked");
        Assert.True(WaitUntil(() => PhotonNetwork.room != null, 2));
        // The room is named with the friend's id first, then this user's id. For example, a self
        // id of "abc" gives "0_abc".
        Assert.Equal("0_" + self, PhotonNetwork.room.name);

        // Bob never comes and no CPU battle replaces a friend battle: the connect screen gives up.
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() != ModeManager.Mode.Connect, 17));
        Assert.Equal(ModeManager.Mode.Friend, ModeManager.Instance().GetMode());
        Assert.True(WaitUntil(() => PhotonNetwork.room == null, 2));
    }

    [Fact]
    public void AWatchedGamesMessagesRebuildItsRecord()
    {
        // The room is one a watching cell would have been given.
        ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
        properties[PhotonTagList.Player1Name] = "Black";
        properties[PhotonTagList.Player2Name] = "White";
        properties[PhotonTagList.Player1Id] = "black-id";
        properties[PhotonTagList.Player2Id] = "white-id";
        properties[PhotonTagList.Player1Rating] = 1200;
        properties[PhotonTagList.Player2Rating] = 1100;
        string blackInitialize = null;
        string whiteInitialize = null;
        OnLoop(() =>
        {
            // Blocks and skills are set up before the set-up messages are built, so each message
            // carries a deck.
            BlockManager.Instance().Init();
            SkillManager.Instance().OnlineInitialize();
            blackInitialize = OnlineDataUtility.CreateSendMessageInitialize(true);
            whiteInitialize = OnlineDataUtility.CreateSendMessageInitialize(false);
            ModeManager.Instance().SetMode(ModeManager.Mode.Watching);
            // Watching mode is set first, so the room properties are read as a watched game.
            WatchingManager.Instance().Initialize(new RoomInfo("watched", properties));
        });
        PhotonPlayer black = PhotonServerStandIn.OtherClient("Black", "black-id", 1200);
        PhotonPlayer white = PhotonServerStandIn.OtherClient("White", "white-id", 1100);
        // The two set-up messages come in at turns 0 and 1, before any block. The state count
        // taken after them is the baseline.
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(black, 0, blackInitialize));
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(white, 1, whiteInitialize));
        int states = ReplayManager.Instance().gameStates.Count;

        BlockCardTypeInfo next = new BlockCardTypeInfo(BlockType.CardType.Straight, 1);
        // Each block message adds exactly one state, and the new state holds the placed cell in
        // the mover's colour.
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(black, 4, OnlineDataUtility.CreateSendMessageTurnBlock(0, 8, 8, Block.Direction.Agree0, next)));
        Assert.Equal(states + 1, ReplayManager.Instance().gameStates.Count);
        Assert.Equal(Cell.State.Black, ReplayManager.Instance().gameStates[states].cellInfoes.First(c => c.x == 8 && c.y == 8).state);
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(white, 5, OnlineDataUtility.CreateSendMessageTurnBlock(0, 9, 9, Block.Direction.Agree0, next)));
        Assert.Equal(states + 2, ReplayManager.Instance().gameStates.Count);
        Assert.Equal(Cell.State.White, ReplayManager.Instance().gameStates[states + 1].cellInfoes.First(c => c.x == 9 && c.y == 9).state);

        // White's last block comes as its finishing move.
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerMove(black, 6, OnlineDataUtility.CreateSendMessageTurnBlock(0, 7, 7, Block.Direction.Agree0, next)));
        // White's last block arrives through OnPlayerFinished instead of OnPlayerMove, and it must
        // still be recorded.
        OnLoop(() => PhotonBattleManager.Instance().OnPlayerFinished(white, 7, OnlineDataUtility.CreateSendMessageTurnBlock(0, 10, 10, Block.Direction.Agree0, next)));
        // Four blocks have been added since the baseline, so the fourth added state sits at index
        // states + 3.
        Assert.Equal(Cell.State.White, ReplayManager.Instance().gameStates[states + 3].cellInfoes.First(c => c.x == 10 && c.y == 10).state);
    }
}

public class FriendBattleBeginnerTests : OnlineTestBase
{
    /// <summary>
    /// Passes false, so no victories are recorded and this player is still inside the no-time-limit
    /// matches.
    /// </summary>
    public FriendBattleBeginnerTests() : base(false)
    {
    }

    [Fact]
    public void FriendBattleIsRefusedWithTheCannotPlayPanelDuringTheBeginnerMatches()
    {
        SignIn();
        PickFriendBob();
        Run("tap ItemPanel.BattleButtonClicked");
        // The notice fades in over its dimmed backdrop.
        Wait(0.5f);
        // The "show" output lists the panel's image colour. The check reads the colour after the
        // fade has finished.
        Assert.Contains("image=rgba(1,1,1,0.39)", Run("show CannotPlayFriendBattlePanel"));
        // The refused friend battle neither connects nor opens a room.
        Assert.NotEqual(ModeManager.Mode.Connect, ModeManager.Instance().GetMode());
        Assert.Null(PhotonNetwork.room);
    }
}
