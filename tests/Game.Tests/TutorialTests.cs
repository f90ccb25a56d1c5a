using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial as a new player meets it.
public class TutorialTests : GameTest
{
    private static TutorialManager.TutorialState TutorialState()
    {
        return TutorialManager.Instance().tutorialState;
    }

    private static TutorialBattleManager.BattleTutorialState BattleState()
    {
        return TutorialBattleManager.Instance().tutorialState;
    }

    private void Tap(string line)
    {
        string output = Run("tap " + line);
        Assert.DoesNotContain("error:", output);
        foreach (string own in new[] { "at TutorialManager.", "at TutorialBattleManager.", "at TopPanel.", "at GamePanel.", "at TutorialMessagePanel.", "at BattleTutorialDescriptionPanel." })
        {
            Assert.DoesNotContain(own, output);
        }
    }

    // A new player signs in as a guest; the top screen then opens the tutorial's first step.
    private void SignInAsANewPlayer()
    {
        Tap("Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Alice");
        Tap("Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 3f));
        Assert.Contains("rootPanel", Run("show TutorialMessagePanel"));
    }

    [Fact]
    public void FirstBattleIsTheTutorialBattleAndItsStepsGateTheBoard()
    {
        SignInAsANewPlayer();
        Tap("TutorialMessagePanel.NextButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.BattleState, TutorialState());
        Tap("TopPanel.BattleButtonClicked");
        Tap("ItemPanel.BattleButtonClicked");

        Assert.True(WaitUntil(() => BattleState() == TutorialBattleManager.BattleTutorialState.InitialState, 15f), "the tutorial battle did not start: " + BattleState());
        Assert.True(TutorialBattleManager.Instance().IsBattleTutorial());

        // Three explanation steps, then the first step where the player places a block.
        Tap("BattleTutorialDescriptionPanel.NextButtonClicked");
        Tap("BattleTutorialDescriptionPanel.NextButtonClicked");
        Assert.False(TutorialBattleManager.Instance().IsDragState());
        Tap("BattleTutorialDescriptionPanel.NextButtonClicked");
        Assert.Equal(TutorialBattleManager.BattleTutorialState.CanPutState3, BattleState());
        Assert.True(TutorialBattleManager.Instance().IsDragState());

        // Whichever box is dragged, the board accepts the tutorial's one cell only.
        OnLoop(() => BoardManager.Instance().BoardReady(0));
        CellInfo[] placable = BoardManager.Instance().GetCellInfoes().Where(c => c.isPlacable).ToArray();
        Assert.Single(placable);
        Assert.Equal("8,7", placable[0].x + "," + placable[0].y);

        // Only the step's box can be picked up.
        Wait(0.1f);
        var boxes = GameManager.Instance().Player1.BlockBoxes();
        for (int i = 0; i < 3; i++)
        {
            DragAndDropItem drag = boxes[i].currentBlock.GetCurrentGroup().GetComponent<DragAndDropItem>();
            Assert.Equal(i == 2, drag.enabled);
        }

        // The step's block onto its cell; the CPU answers with its scripted move and the next
        // explanation follows.
        string before = Run("board");
        Run("drag BlockBox#1 8 7");
        Assert.Equal(before, Run("board"));
        Run("drag BlockBox#3 8 7");
        Assert.NotEqual(before, Run("board"));
        Assert.True(WaitUntil(() => BattleState() == TutorialBattleManager.BattleTutorialState.SurroundState1, 20f), BattleState().ToString());
    }

    [Fact]
    public void MenuTutorialRunsToTheEndAndGivesTheCoinGiftOnce()
    {
        SignInAsANewPlayer();
        Tap("TutorialMessagePanel.NextButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.BattleState, TutorialState());
        // Set up: the tutorial battle's result screen, then its Close.
        OnLoop(() =>
        {
            TutorialManager.Instance().FinishBattle();
            TutorialManager.Instance().NextState();
        });
        // The treasure description passes on by itself.
        Assert.True(WaitUntil(() => TutorialState() == TutorialManager.TutorialState.BlockTreasureState1, 2f), TutorialState().ToString());

        // While a chest step runs, the footer's other screens stay shut and do not move it on.
        Tap("FooterPanel.ShopButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.BlockTreasureState1, TutorialState());

        // Set up: the chest panels move the steps on when a chest opens and when it is closed.
        OnLoop(() =>
        {
            for (int i = 0; i < 4; i++)
            {
                TutorialManager.Instance().NextState();
            }
        });
        Assert.Equal(TutorialManager.TutorialState.ShopState, TutorialState());
        Tap("FooterPanel.ShopButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.ShopForDeckState, TutorialState());
        Tap("FooterPanel.DeckButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.DeckBlockState, TutorialState());
        // The deck step moves on when the player swaps two cards by dragging one onto the other.
        Run("drag Card#2 Card");
        Assert.Equal(TutorialManager.TutorialState.DeckSkillState, TutorialState());
        Tap("TutorialMessagePanel.NextButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.FinishState, TutorialState());
        Assert.False(TutorialManager.Instance().IsTutorialFinish());
        Tap("TutorialMessagePanel.NextButtonClicked");
        Assert.True(TutorialManager.Instance().IsTutorialFinish());

        int before = CoinManager.Instance().GetCoin();
        Assert.True(Find<CoinPresentPanel>().gameObject.activeSelf);
        Tap("CoinPresentPanel.GetButtonClicked");
        Wait(0.5f);
        Assert.Equal(before + 150, CoinManager.Instance().GetCoin());

        // Finished for good: further steps neither reopen the gift nor pay it again.
        Assert.False(Find<CoinPresentPanel>().gameObject.activeSelf);
        Tap("TutorialMessagePanel.NextButtonClicked");
        Assert.False(Find<CoinPresentPanel>().gameObject.activeSelf);
        Assert.Equal(before + 150, CoinManager.Instance().GetCoin());
    }

    [Fact]
    public void ANewPlayerSeesTheSignInPanelAndNoScriptFailsAtLaunch()
    {
        Wait(0.2f);
        Assert.True(Find<Login2Panel>().gameObject.activeInHierarchy);
        string log = TakeLog();
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void BackKeyOnTheTopScreenAsksWhetherToQuit()
    {
        Wait(0.2f);
        AndroidExitPanel exitPanel = Find<AndroidExitPanel>();
        Assert.False(exitPanel.gameObject.activeSelf);
        Run("key Escape");
        Wait(0.1f);
        Assert.True(exitPanel.gameObject.activeSelf);
        Run("key Escape");
        Wait(0.5f);
        Assert.False(exitPanel.gameObject.activeSelf);
    }
}
