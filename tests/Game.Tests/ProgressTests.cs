/*
 * Drives a built game scene from the player's side and checks the results through the managers'
 * singletons. Run sends text commands such as tap, drag, type, show and pause to the panels, and
 * OnLoop and PlayerLoop.RunScript execute code on the game loop. Wait and WaitUntil let frames
 * pass before state is read. Progress lives in ObscuredPrefs, so a test proves something was saved
 * by calling Restart, which rebuilds the scene from those prefs. Elapsed time is simulated the
 * same way: a saved timestamp is moved back as a DateTime.ToBinary string, and the rebuilt scene
 * loads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// What a player builds up between matches: deck, missions, chests and crown boxes, reminders.
/// Each test starts as a player past the tutorial, whose screens these jobs wait for.
/// </summary>
public class ProgressTests : GameTest
{
    /// <summary>
    /// Written before Restart, so the scene built for the test already finds the tutorial finished.
    /// </summary>
    public ProgressTests()
    {
        ObscuredPrefs.SetBool("TutorialFinishKey", true);
        Restart();
    }

    /// <summary>
    /// Reset clears the loop before the new scene is built, and the single Step runs one frame of
    /// it, so state read right after Restart comes from a scene that has run.
    /// </summary>
    private void Restart()
    {
        PlayerLoop.Reset();
        SceneBuilder.Build();
        PlayerLoop.Step();
    }

    private int Coins()
    {
        return CoinManager.Instance().GetCoin();
    }

    /// <summary>
    /// Matches on activeInHierarchy as well as index, so a hidden cell with the same index is never
    /// picked; First throws InvalidOperationException when no visible cell matches.
    /// </summary>
    private MissionCell ActiveMissionCell(int index)
    {
        return Find<MissionPanel>().GetComponentsInChildren<MissionCell>()
            .First(w => w.index == index && w.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Passing true includes inactive chests, and the slot is matched by boxIndex rather than by
    /// child order.
    /// </summary>
    private TimeTreasureBox Chest(int index)
    {
        return SceneBuilder.Canvas.GetComponentsInChildren<TimeTreasureBox>(true).First(w => w.boxIndex == index);
    }

    [Fact]
    public void DeckSwapWithACollectionCardIsDealtFromAndKeptAfterRestart()
    {
        // Gives the player one Plus card, which lands in the collection outside the deck.
        OnLoop(() => BlockTreasureManager.Instance().Get(BlockType.CardType.Plus));
        Run("tap FooterPanel.DeckButtonClicked");
        // Records the card in slot 0 so the swap can be checked in both directions.
        BlockType.CardType first = DeckManager.Instance().GetCurrentDeck().blocks[0].cardType;

        // The deck's eight cards come first (Card is slot 0), then the collection's: Card#9 is Plus.
        Run("drag Card#9 Card#9");
        // Dropping Card#9 onto itself must leave slot 0 untouched.
        Assert.Equal(first, DeckManager.Instance().GetCurrentDeck().blocks[0].cardType);
        // Dropping it onto Card, which is slot 0, swaps the two cards.
        Run("drag Card#9 Card");

        Assert.Equal(BlockType.CardType.Plus, DeckManager.Instance().GetCurrentDeck().blocks[0].cardType);
        // The rebuild shows that the swap was saved, not only displayed.
        Restart();
        Deck deck = DeckManager.Instance().GetCurrentDeck();
        Assert.Equal(BlockType.CardType.Plus, deck.blocks[0].cardType);
        // A cardExp of 1 shows that the single Plus copy moved as it was.
        Assert.Equal(1, deck.blocks[0].cardExp);
        List<BlockCardTypeInfo> rest = BlockCollectionManager.Instance().GetCollectionWithoutDeck();
        // Before the swap the collection outside the deck held only Plus; afterwards it holds only
        // the card that left slot 0.
        Assert.Equal(new[] { first }, rest.Select(w => w.cardType));
    }

    [Fact]
    public void MissionRewardIsPaidOnceAndTheSlotGetsTheNextMission()
    {
        // A 300-cell victory record is enough to complete the mission in slot 1, as the next
        // assertion checks.
        OnLoop(() => RecordManager.Instance().SetResult(true, RecordManager.ResultType.Victory, 300, 1000f));
        Run("tap FooterPanel.MissionButtonClicked");
        Mission done = MissionManager.Instance().GetCurrentMission()[1];
        Assert.True(MissionUtility.IsGettableReward(done));
        // The show output is text of the panel's objects; the footer marks a collectable mission
        // with missionNewIcon.
        Assert.Contains("missionNewIcon", Run("show FooterPanel"));
        int before = Coins();

        // Wait lets the reward be paid over the following frames before coins are read.
        OnLoop(() => ActiveMissionCell(1).GetButtonClicked());
        Wait(2f);

        Assert.Equal(before + done.missionReward.rewardGold, Coins());
        Mission next = MissionManager.Instance().GetCurrentMission()[1];
        // The slot now holds a different Mission object, and that mission starts uncollectable.
        Assert.NotSame(done, next);
        Assert.False(MissionUtility.IsGettableReward(next));
        // The icon may stay if another mission is collectable too, so its presence is compared
        // with the missions instead of being expected gone.
        Assert.Equal(MissionManager.Instance().GetCurrentMission().Any(MissionUtility.IsGettableReward),
            Run("show FooterPanel").Contains("missionNewIcon"));
    }

    [Fact]
    public void DailyMissionCountsUpPaysOnceAndIsReplacedWhenItsTimeRunsOut()
    {
        // The daily mission is found by its flag, not by slot; the first one has index 0 and a
        // limit at next midnight.
        Mission daily = MissionManager.Instance().GetCurrentMission().Find(w => w.isDailyMission);
        Assert.Equal(0, daily.dailyMisionInfo.dailyMissionIndex);
        Assert.Equal(DateTime.Today.AddDays(1), daily.dailyMisionInfo.timeLimit);
        Assert.False(MissionUtility.IsGettableReward(daily));

        // A 50-cell victory makes it collectable at once.
        OnLoop(() => RecordManager.Instance().SetResult(true, RecordManager.ResultType.Victory, 50, 500f));
        Assert.True(MissionUtility.IsGettableReward(daily));
        string screen = Run("tap FooterPanel.MissionButtonClicked") + Run("show MissionPanel");
        // The cell numbers daily missions from 1, so index 0 shows as DAILY_MISSION followed by 1.
        Assert.Contains(I2.Loc.ScriptLocalization.DAILY_MISSION + "1", screen);
        // leftTime must show a countdown in hh:mm:ss form.
        Assert.Matches(@"leftTime.*\d\d:\d\d:\d\d", screen);
        int before = Coins();
        // Cell 4 is the daily mission's cell.
        OnLoop(() => ActiveMissionCell(4).GetButtonClicked());
        Wait(2f);

        Assert.Equal(before + daily.missionReward.rewardGold, Coins());
        Mission second = MissionManager.Instance().GetCurrentMission().Find(w => w.isDailyMission);
        // Collecting moves on to index 1, which starts uncollectable.
        Assert.Equal(1, second.dailyMisionInfo.dailyMissionIndex);
        Assert.False(MissionUtility.IsGettableReward(second));

        // A saved limit one second in the past makes the rebuilt scene treat the daily mission as
        // expired, so it restarts at index 0 with a limit in the future.
        ObscuredPrefs.SetString("DailyMissionTimeLimitKey", DateTime.Now.AddSeconds(-1).ToBinary().ToString());
        Restart();
        Mission renewed = MissionManager.Instance().GetCurrentMission().Find(w => w.isDailyMission);
        Assert.Equal(0, renewed.dailyMisionInfo.dailyMissionIndex);
        Assert.True(renewed.dailyMisionInfo.timeLimit > DateTime.Now);
    }

    [Fact]
    public void OpeningAnUnlockingChestEarlyIsRefusedWhenCoinsAreShort()
    {
        // A Bronze chest fills slot 0 and starts Locked.
        OnLoop(() => TreasureBoxManager.Instance().AddTreasure(TreasureType.Type.Blonze));
        TimeTreasureBox chest = Chest(0);
        Assert.Equal(TimeTreasureState.Type.Locked, chest.currentState);
        // Tapping the chest and then the locked panel's button starts the unlock; Wait gives the
        // state change time to happen.
        Run("tap TimeTreasureBoxPanel.ButtonClicked");
        Run("tap TimeTreasureLockedPanel.ButtonClicked");
        Wait(0.5f);
        Assert.Equal(TimeTreasureState.Type.Unlocking, chest.currentState);
        // RunScript runs the call on the game loop and returns its value: opening early costs 18
        // coins here.
        int cost = PlayerLoop.RunScript(() => TreasureBoxManager.Instance().UnlockCoin(0));
        Assert.Equal(18, cost);

        // The player still has 0 coins, so the early open is refused: the chest keeps unlocking
        // and nothing is spent.
        Run("tap TimeTreasureBoxPanel.ButtonClicked");
        Run("tap TimeTreasureSelfUnlockingPanel.ButtonClicked");
        Assert.Equal(TimeTreasureState.Type.Unlocking, chest.currentState);
        Assert.Equal(0, Coins());

        // With 20 coins, the same taps open the chest.
        OnLoop(() => CoinManager.Instance().AddCoin(cost + 2));
        Run("tap TimeTreasureBoxPanel.ButtonClicked");
        string output = Run("tap TimeTreasureSelfUnlockingPanel.ButtonClicked");
        // The command output becomes the failure message, so a failure shows what the panel did.
        Assert.True(TimeTreasureState.Type.NoTreasure == chest.currentState, output);
        // 20 coins less a price of 18 leaves 2; the range also accepts 3.
        Assert.InRange(Coins(), 2, 3);
        Assert.True(Find<BlockTreasurePanel>().gameObject.activeInHierarchy || Find<SkillTreasurePanel>().gameObject.activeInHierarchy);
    }

    [Fact]
    public void AFullCrownBoxPaysItsCoinsOnceAndThenLocksForADay()
    {
        // Reserving each box's own target count fills both crown boxes; the short wait lets the
        // flag box (true) become Unlocked.
        OnLoop(() => CrownTreasureManager.Instance().Reserve(CrownTreasureManager.Instance().GetTargetNumber(false),
            CrownTreasureManager.Instance().GetTargetNumber(true)));
        Wait(0.1f);
        CrownTreasureBox box = CrownTreasureManager.Instance().GetTreasureBox(true);
        Assert.Equal(CrownTreasureState.Type.Unlocked, box.currentState);
        int before = Coins();

        // The first tap pays, and the box locks with close to 24 hours left; the 30-second margin
        // covers time the test itself takes.
        Run("tap CrownTreasurePanel.ButtonClicked");
        Wait(1f);
        int paid = Coins() - before;
        Assert.Equal(CrownTreasureState.Type.Locked, box.currentState);
        Assert.InRange(box.NextGetTimeSpan(), TimeSpan.FromHours(24) - TimeSpan.FromSeconds(30), TimeSpan.FromHours(24));
        // A second tap on the locked box must pay nothing, which the last assertion checks by
        // comparing coins with the first payment alone.
        Run("tap CrownTreasurePanel.ButtonClicked");
        Wait(1f);

        // Payment is the rating divided by DevideNum in integer division: a rating of 1234 with a
        // DevideNum of 10 would pay 123.
        Assert.Equal(RatingManager.Instance().GetRating() / (int)CrownTreasureManager.DevideNum, paid);
        Assert.Equal(before + paid, Coins());
    }

    [Fact]
    public void RemindersAreScheduledAgainOnPauseAndOnResume()
    {
        // A Bronze chest that is unlocking gives the game a reminder to schedule.
        OnLoop(() =>
        {
            TreasureBoxManager.Instance().AddTreasure(TreasureType.Type.Blonze);
            TreasureBoxManager.Instance().StartUnlock(0);
        });

        Run("pause");
        Assert.Single(NotificationManager.Scheduled, w => w.Message == I2.Loc.ScriptLocalization.TRANS3_LOCAL_NOTIFY_BLONZE);
        Run("resume");
        // Still exactly one reminder after resume, so scheduling again replaces the reminder
        // instead of adding a second.
        Assert.Single(NotificationManager.Scheduled, w => w.Message == I2.Loc.ScriptLocalization.TRANS3_LOCAL_NOTIFY_BLONZE);
    }

    [Fact]
    public void WhileTheClockIsJudgedCheatingAChestDoesNotStartUnlocking()
    {
        OnLoop(() => TreasureBoxManager.Instance().AddTreasure(TreasureType.Type.Blonze));
        CheatingManager cheating = CheatingManager.Instance();
        // The private detectState field is set by reflection to the time-cheating state, and one
        // Step lets the manager act on it before IsTimeCheating is asked.
        typeof(CheatingManager).GetField("detectState", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(cheating, TimeCheatingDetector.DetectState.TimeCheatingDetect);
        PlayerLoop.Step();
        Assert.True(cheating.IsTimeCheating());

        Run("tap TimeTreasureBoxPanel.ButtonClicked");
        // The unlock request is refused while the flag holds: the chest stays Locked, nothing is
        // unlocking, and no further chest can be added.
        OnLoop(() => TreasureBoxManager.Instance().StartUnlock(0));

        Assert.Equal(TimeTreasureState.Type.Locked, Chest(0).currentState);
        Assert.False(TreasureBoxManager.Instance().IsUnlocking());
        Assert.False(TreasureBoxManager.Instance().CanAddTreasure());
    }

    /// <summary>
    /// Totals cardExp over every rarity's block collection plus skill exp, so the sum rises by one
    /// for each card drawn; the eight-card check below relies on this.
    /// </summary>
    private static int CardsHeld()
    {
        int blocks = Enum.GetValues(typeof(BlockType.RarityType)).Cast<BlockType.RarityType>()
            .Sum(r => BlockCollectionManager.Instance().GetCollection(r).Sum(w => (int)w.cardExp));
        return blocks + SkillCollectionManager.Instance().GetCollection().Sum(w => (int)w.exp);
    }

    /// <summary>
    /// Maps each kind to its exp; the b and s prefixes keep block and skill kinds apart, and a
    /// repeated key keeps the last value.
    /// </summary>
    private static Dictionary<string, int> CardKinds()
    {
        Dictionary<string, int> kinds = new Dictionary<string, int>();
        foreach (BlockType.RarityType rarity in Enum.GetValues(typeof(BlockType.RarityType)))
        {
            BlockCollectionManager.Instance().GetCollection(rarity).ForEach(w => kinds["b" + w.cardType] = w.cardExp);
        }
        SkillCollectionManager.Instance().GetCollection().ForEach(w => kinds["s" + w.type] = w.exp);
        return kinds;
    }

    [Fact]
    public void OneChestUnlocksAtATimeAndAMultiChestWhoseTimeIsUpOpensFreeWithEachCardShown()
    {
        OnLoop(() =>
        {
            // A Big chest fills slot 0 and a Bronze chest fills slot 1.
            TreasureBoxManager.Instance().AddTreasure(TreasureType.Type.Big);
            TreasureBoxManager.Instance().AddTreasure(TreasureType.Type.Blonze);
        });
        Run("tap TimeTreasureBoxPanel.ButtonClicked");
        Run("tap TimeTreasureLockedPanel.ButtonClicked");
        Wait(0.5f);
        TimeSpan left = PlayerLoop.RunScript(() => TreasureBoxManager.Instance().UnlockSpan(0));
        // The unlock span starts just under 12 hours; the 30-second margin covers time the test
        // takes.
        Assert.InRange(left, TimeSpan.FromHours(12) - TimeSpan.FromSeconds(30), TimeSpan.FromHours(12) - TimeSpan.FromMilliseconds(1));

        // While chest 0 unlocks, the locked chest 1 offers only an open for coins.
        Run("tap TimeTreasureBoxPanel#2.ButtonClicked");
        Assert.True(Find<TimeTreasureOtherUnlockingPanel>().gameObject.activeInHierarchy);
        Assert.False(Find<TimeTreasureLockedPanel>().gameObject.activeInHierarchy);
        Run("tap TimeTreasurePopupPanel.CloseButtonClicked");
        Wait(0.5f);
        // Closing the popup must leave chest 1 Locked.
        Assert.Equal(TimeTreasureState.Type.Locked, Chest(1).currentState);

        // Twelve hours later (the saved start moved back), chest 0 is open and costs nothing.
        ObscuredPrefs.SetString("unlockStartTimeKey", DateTime.Now.AddHours(-12).AddSeconds(-1).ToBinary().ToString());
        Restart();
        // WaitUntil polls for up to a second for the rebuilt scene to mark chest 0 Unlocked.
        Assert.True(WaitUntil(() => Chest(0).currentState == TimeTreasureState.Type.Unlocked, 1f));
        Assert.False(TreasureBoxManager.Instance().IsUnlocking());
        // Totals and per-kind counts are taken before opening so the draw can be measured.
        int cards = CardsHeld();
        Dictionary<string, int> kinds = CardKinds();

        // Each kind drawn is shown on its own card, one after the other as each is closed.
        Run("tap TimeTreasureBoxPanel.ButtonClicked");
        HashSet<string> shown = new HashSet<string>();
        // Polls up to 150 times, 0.2 s apart, and stops after five polls in a row with no panel
        // open (about one second), which ends the draw; each open panel's private titleText is
        // read by reflection and collected, and the panel is closed to bring up the next card.
        for (int i = 0, idle = 0; i < 150 && idle < 5; i++)
        {
            MonoBehaviour panel = Find<BlockTreasurePanel>().gameObject.activeInHierarchy ? Find<BlockTreasurePanel>()
                : Find<SkillTreasurePanel>().gameObject.activeInHierarchy ? Find<SkillTreasurePanel>() : null;
            idle = panel == null ? idle + 1 : 0;
            if (panel != null)
            {
                MonoBehaviour header = panel is BlockTreasurePanel ? Find<BlockTreasureHeaderPanel>() : Find<SkillTreasureHeaderPanel>();
                shown.Add(((UnityEngine.UI.Text)header.GetType().GetField("titleText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(header)).text);
                Run("tap " + panel.GetType().Name + ".CancelButtonClicked");
            }
            Wait(0.2f);
        }

        // Coins are still 0, so the open cost nothing.
        Assert.Equal(0, Coins());
        Assert.Equal(TimeTreasureState.Type.NoTreasure, Chest(0).currentState);
        // The Big chest draws eight cards.
        Assert.Equal(cards + 8, CardsHeld());
        Dictionary<string, int> after = CardKinds();
        Assert.NotEmpty(shown);
        // Every kind that is new or whose count changed must have shown one distinct title; titles
        // go into a set, so a kind shown twice counts once.
        Assert.Equal(after.Count(w => !kinds.TryGetValue(w.Key, out int exp) || exp != w.Value), shown.Count);
    }

    [Fact]
    public void WhileTheClockIsJudgedCheatingTheShopDoesNotRenew()
    {
        CheatingManager cheating = CheatingManager.Instance();
        typeof(CheatingManager).GetField("detectState", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(cheating, TimeCheatingDetector.DetectState.TimeCheatingDetect);
        PlayerLoop.Step();
        // The current first offer, together with an expiry set a day ago, would otherwise call for
        // new offers.
        ShopBlockSkill offer = ShopSkillBlockManager.Instance().GetItem(0);
        ObscuredPrefs.SetString("ShopSkillBlockManager.ExpiredDateKey", DateTime.Now.AddDays(-1).ToBinary().ToString());

        Run("tap FooterPanel.ShopButtonClicked");

        // The shop reports its time as passed, yet item 0 is the same offer, compared field by
        // field as a tuple.
        Assert.True(ShopSkillBlockManager.Instance().GetLeftTime() < TimeSpan.Zero);
        Assert.Equal((offer.isBlock, offer.blockType, offer.skillType),
            (ShopSkillBlockManager.Instance().GetItem(0).isBlock, ShopSkillBlockManager.Instance().GetItem(0).blockType, ShopSkillBlockManager.Instance().GetItem(0).skillType));
    }

    [Fact]
    public void ASkillCardsUseButtonMakesItTheDecksSkillKeptAfterRestart()
    {
        // Gives one Paint1 skill card, which lands in the collection.
        OnLoop(() => SkillTreasureManager.Instance().Get(SkillType.Type.Paint1));
        Run("tap FooterPanel.DeckButtonClicked");
        SkillType.Type first = DeckManager.Instance().GetCurrentDeck().skill.type;

        // The first SkillCard is the deck's own; the second is the collection's Paint1.
        Run("tap SkillCard#2.UseButtonClicked");

        // The battle deck's skill card now shows Paint1.
        Assert.Equal(SkillType.Type.Paint1, Find<BattleDeckPanel>().GetComponentInChildren<SkillCard>().skillType);
        // A tap on a card selects it; its info button opens the description.
        Run("tap SkillCard#2.ButtonClicked");
        // A plain tap only selects the card; the description stays hidden until the info button is
        // tapped.
        Assert.False(Find<SkillDescriptionPanel>().gameObject.activeSelf);
        Run("tap SkillCard#2.InfoButtonClicked");
        Assert.True(Find<SkillDescriptionPanel>().gameObject.activeSelf);
        // After the rebuild, the saved deck skill is Paint1 and the collection outside the deck
        // holds only the replaced skill.
        Restart();
        Assert.Equal(SkillType.Type.Paint1, DeckManager.Instance().GetCurrentDeck().skill.type);
        Assert.Equal(new[] { first }, SkillCollectionManager.Instance().GetCollectionWithoutDeck().Select(w => w.type));
    }

    [Fact]
    public void ABlockCardsInfoPanelShowsItsTitleAndLevelAndCloses()
    {
        Run("tap FooterPanel.DeckButtonClicked");
        BlockType.CardType first = DeckManager.Instance().GetCurrentDeck().blocks[0].cardType;

        // Card is the deck's first block card; tapping it opens its description after a short
        // wait.
        Run("tap Card.ButtonClicked");
        Wait(0.5f);
        string panel = Run("show BlockDescriptionPanel");
        // The title comes from BlockType.BlockTitle for that card, and the level reads LV 1.
        Assert.Contains("blockTitle text=\"" + BlockType.BlockTitle(first) + "\"", panel);
        Assert.Contains("blockLevel text=\"LV 1\"", panel);

        Run("tap BlockDescriptionPanel.CancelButtonClicked");
        Wait(0.3f);
        Assert.False(Find<BlockDescriptionPanel>().gameObject.activeSelf);
    }

    /// <summary>
    /// Signs in through the normal start path with the typed name, then waits up to five seconds
    /// for FirebaseLogin to report a login; the test fails if it does not.
    /// </summary>
    private void SignIn(string name)
    {
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel " + name);
        Run("tap Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 5f));
    }

    [Fact]
    public void AWonCpuMatchMovesTheMissionsOnAndFillsTheCrownBoxes()
    {
        // Past the four battles without a clock, so the CPU's clock can run out.
        ObscuredPrefs.SetInt("BlackVictoryKey", 4);
        ObscuredPrefs.SetInt("NoLimitTimeBattleKey", 1);
        Restart();
        SignIn("Tester");
        // Totals and crown box counts are read before the match so the gains can be measured.
        int cells = (int)RecordManager.Instance().GetTotalCell();
        int flags = RecordManager.Instance().GetTotalFlag();
        int scoreBox = CrownTreasureManager.Instance().GetTreasureBox(false).CurrentNumber;
        int flagBox = CrownTreasureManager.Instance().GetTreasureBox(true).CurrentNumber;
        // slot1 is kept as an object and read again after the match, so its count must be updated
        // in place.
        Mission slot1 = MissionManager.Instance().GetCurrentMission()[1];
        int slot1Before = slot1.missionCurrent;

        Run("tap TopPanel.BattleButtonClicked");
        Run("tap ItemPanel.BattleButtonClicked");
        GameManager game = Find<GameManager>();
        // Allows up to 15 seconds for the game mode and a running game state.
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Game
            && game.gameState != GameManager.GameState.NoGame, 15), "the CPU battle did not start");
        WinByTheCpuClock();
        Run("tap ResultPanel.CloseButtonClicked");
        Assert.True(WaitUntil(() => Find<TopPanel>().gameObject.activeInHierarchy, 5), "the top screen did not come back");
        Wait(0.2f);

        int cellsWon = (int)RecordManager.Instance().GetTotalCell() - cells;
        int flagsWon = RecordManager.Instance().GetTotalFlag() - flags;
        Assert.True(cellsWon > 0);
        // One win gives a streak of 1.
        Assert.Equal(1, MissionStraightVictoryManager.Instance().MaxStraightVictory);
        // Slot 1 counts cells won if it is a TotalCell mission, and flags won otherwise.
        Assert.Equal(slot1Before + (slot1.missionType == MissionType.Type.TotalCell ? cellsWon : flagsWon), (int)slot1.missionCurrent);
        // The false box counts cells and the true box counts flags.
        Assert.Equal(scoreBox + cellsWon, (int)CrownTreasureManager.Instance().GetTreasureBox(false).CurrentNumber);
        Assert.Equal(flagBox + flagsWon, (int)CrownTreasureManager.Instance().GetTreasureBox(true).CurrentNumber);
        // The won chest takes the first free slot.
        Assert.Equal(TimeTreasureState.Type.Locked, Chest(0).currentState);
    }

    /// <summary>
    /// Opens the friend screen and returns the names from cells whose friend info has arrived.
    /// </summary>
    private string[] FriendNames()
    {
        Run("tap FooterPanel.FriendButtonClicked");
        Wait(0.5f);
        return Find<FriendPanel>().GetComponentsInChildren<FriendCell>()
            .Where(w => w.gotFriendInfo).Select(w => w.friendInfo.name).ToArray();
    }

    [Fact]
    public void AFriendCodeLinksTwoPlayersAndAnUnknownCodeIsRefused()
    {
        SignIn("Alice");
        // Alice's data directory and friend code are kept so the test can switch back to her and
        // invite her.
        string aliceDir = DataDir;
        string aliceCode = UserInfoManager.Instance().GetFriendUserId();

        // Bob gets his own data directory through GAME_DATA_DIR, and the tutorial flag is set
        // again for it before the rebuild.
        string bobDir = DataDir + "-bob";
        System.IO.Directory.CreateDirectory(bobDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", bobDir);
        ObscuredPrefs.SetBool("TutorialFinishKey", true);
        Restart();
        SignIn("Bob");
        Run("tap FooterPanel.FriendButtonClicked");
        Run("tap FriendPanel.InvitationButtonClicked");
        // An unknown code is refused with the incorrect-code message.
        Run("type FriendInvitationPanel NOSUCHID");
        Run("tap FriendInvitationPanel.AddFriendButtonClicked");
        Assert.Contains(I2.Loc.ScriptLocalization.TRANS7_INCORRECT_USERCODE, Run("show FriendInvitationPanel"));
        // Alice's code typed in lower case is accepted, so codes are matched regardless of case.
        Run("type FriendInvitationPanel " + aliceCode.ToLower());
        Run("tap FriendInvitationPanel.AddFriendButtonClicked");
        Assert.Contains(I2.Loc.ScriptLocalization.TRANS7_ADDED_FRIEND, Run("show FriendInvitationPanel"));
        Assert.Equal(new[] { "Alice" }, FriendNames());

        // Back in Alice's directory she sees Bob, so the link holds for both players.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", aliceDir);
        Restart();
        Assert.Equal(new[] { "Bob" }, FriendNames());
    }
}
