/*
 * Drives the tutorial as a new player meets it: sign-in, the scripted tutorial battle, its chests,
 * then the shop, deck and gift steps, and a restart. Step and BattleStep read the two tutorial
 * managers' current states, and each action is checked against the state it should reach. Scripted
 * moves are fixed drags; once the script ends, PlayOutTheBattle asks the game's own CPU logic for
 * each of the player's moves. Short tests check the launch log and the back key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial as a new player meets it.
public class TutorialTests : GameTest
{
    private static TutorialManager.TutorialState Step()
    {
        return TutorialManager.Instance().tutorialState;
    }

    private static TutorialBattleManager.BattleTutorialState BattleStep()
    {
        return TutorialBattleManager.Instance().tutorialState;
    }

    /// <summary>
    /// Taps the panel's next button the given number of times, each tap moving one explanation on.
    /// </summary>
    private void Next(string panel, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Run("tap " + panel + ".NextButtonClicked");
        }
    }

    // The card a chest gave closes by its cancel button, which shows once the card's animation ends.
    private void CloseCard(string panel, TutorialManager.TutorialState next)
    {
        // At most 20 tries, 0.2 s apart, about 4 s in all; the tap repeats because the cancel
        // button shows only once the card's animation ends.
        for (int i = 0; i < 20 && Step() != next; i++)
        {
            Wait(0.2f);
            Run("tap " + panel + ".CancelButtonClicked");
        }
        Assert.Equal(next, Step());
    }

    // The player's own moves once the scripted steps are done: each turn the block and way that
    // the game's one-move look-ahead rates best on the shown board, turned and dragged there.
    private void PlayOutTheBattle()
    {
        GameManager game = GameManager.Instance();
        Func<bool> over = () => ModeManager.Instance().GetMode() == ModeManager.Mode.Result;
        while (!over())
        {
            // A CPU turn with its skill thinks twice, 10 s each, before its block.
            Assert.True(WaitUntil(() => over() || (game.gameState == GameManager.GameState.OnPlayer1 && game.Player1.CanDrag()), 35f));
            // The battle can end during the CPU's turn, leaving no player move to make.
            if (over())
            {
                break;
            }
            // The look-ahead gets clones of the board cells and both players' block sets.
            List<CellInfo> cells = BoardManager.Instance().GetCellInfoes().Select(c => c.Clone()).ToList();
            List<BlockSet> own = game.Player1.BlockSets();
            List<BlockSet> other = game.Player2.BlockSets();
            // A ThinkFirst level with no tutorial state gives the move the CPU logic rates best
            // for Player1.
            PlaceInfo move = new CPULogicJob(game.Player1.IsBlack, own, other, null, null, cells, CPULevel.Type.ThinkFirst, 0, CPULogic.TutorialState.NoTutorial, DateTime.Now, 0f)
                .ThinkNextPlace(game.Player1.IsBlack, own, other, cells, CPULevel.Type.ThinkFirst);
            // boxIndex counts from 0 while box names count from 1, so index 0 is BlockBox#1.
            string box = "BlockBox#" + (move.boxIndex + 1);
            Block block = game.Player1.BlockBoxes()[move.boxIndex].currentBlock;
            Assert.True(WaitUntil(() => block.GetComponentInChildren<DragAndDropItem>().enabled, 5f));
            // Each tap turns the block once, until its direction matches the chosen one.
            while (block.direction != move.direction)
            {
                Run("tap " + box + ".RotateButtonClicked");
            }
            Run("drag " + box + " " + move.cell.x + " " + move.cell.y);
            // A drop that leaves the turn with Player1 was refused; the failure message carries
            // the board.
            Assert.True(WaitUntil(() => over() || game.gameState != GameManager.GameState.OnPlayer1, 5f), "refused: " + box + " onto " + move.cell.x + "," + move.cell.y + "\n" + Run("board"));
        }
    }

    private void PlayTheTutorialBattle()
    {
        Run("tap TopPanel.BattleButtonClicked");
        Run("tap ItemPanel.BattleButtonClicked");
        // The battle scene may take up to 15 s to reach its first scripted step.
        Assert.True(WaitUntil(() => BattleStep() == TutorialBattleManager.BattleTutorialState.InitialState, 15f));
        Next("BattleTutorialDescriptionPanel", 3);
        string before = Run("board");
        // Only the scripted block is accepted: BlockBox#1 onto 8,7 must leave the board unchanged
        // before BlockBox#3 goes there.
        Run("drag BlockBox#1 8 7");
        Assert.Equal(before, Run("board"));
        Run("drag BlockBox#3 8 7");
        Assert.True(WaitUntil(() => BattleStep() == TutorialBattleManager.BattleTutorialState.SurroundState1, 20f), BattleStep().ToString());
        Next("BattleTutorialDescriptionPanel", 2);
        Run("drag BlockBox#2 9 5");
        Assert.True(WaitUntil(() => BattleStep() == TutorialBattleManager.BattleTutorialState.CannotPutState1, 20f), BattleStep().ToString());
        Run("drag BlockBox#1 11 7");
        // This second refused drop changes the step at once, with no wait.
        Assert.Equal(TutorialBattleManager.BattleTutorialState.CannotPutState2, BattleStep());
        Next("BattleTutorialDescriptionPanel");
        Run("drag SkillBox 11 8");
        Assert.True(WaitUntil(() => BattleStep() == TutorialBattleManager.BattleTutorialState.CannotPutState4, 20f), BattleStep().ToString());
        Run("drag BlockBox#1 11 7");
        Assert.True(WaitUntil(() => BattleStep() == TutorialBattleManager.BattleTutorialState.CannotPutState5, 20f), BattleStep().ToString());
        // The block is turned once before its drop onto 6,6.
        Run("tap BlockBox#2.RotateButtonClicked");
        Run("drag BlockBox#2 6 6");
        Assert.True(WaitUntil(() => BattleStep() == TutorialBattleManager.BattleTutorialState.LeftBlockState, 20f), BattleStep().ToString());
        Next("BattleTutorialDescriptionPanel", 2);
        Assert.True(WaitUntil(() => BattleStep() == TutorialBattleManager.BattleTutorialState.EndState, 2f), BattleStep().ToString());
        // The scripted part has ended, and the rest is played out move by move.
        PlayOutTheBattle();
    }

    [Fact]
    public void ANewPlayerGoesThroughTheTutorialByItsScreensAndARestartKeepsNameAndCoins()
    {
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Alice");
        Run("tap Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => !Find<Login3Panel>().gameObject.activeSelf, 5f));
        Assert.Contains("userName text=\"Alice\"", Run("show ProfilePanel"));

        // The tutorial battle: explanations, then the scripted moves, each on its one cell. A lost
        // battle sends the player back to the tutorial's first step, to play it again.
        for (int attempt = 1; RecordManager.Instance().TotalVictoryNumber() == 0; attempt++)
        {
            // A third loss ends the test.
            Assert.True(attempt <= 3, "the tutorial battle was lost three times");
            if (attempt > 1)
            {
                // After a loss the result panel is closed to return to the tutorial's first step.
                Run("tap ResultPanel.CloseButtonClicked");
            }
            Assert.True(WaitUntil(() => Step() == TutorialManager.TutorialState.Initial1State, 2f), Step().ToString());
            Next("TutorialMessagePanel");
            Assert.Equal(TutorialManager.TutorialState.BattleState, Step());
            PlayTheTutorialBattle();
        }

        // Won: the result shows both tutorial chests; closing it puts them, opened, into the slots.
        string result = Run("show ResultPanel");
        Assert.Contains("tutorialTreasure1Image", result);
        Assert.Contains("tutorialTreasure2Image", result);
        Run("tap ResultPanel.CloseButtonClicked");
        Assert.True(WaitUntil(() => Step() == TutorialManager.TutorialState.BlockTreasureState1, 2f), Step().ToString());
        // Tapping the second slot first leaves the step as it is; the first slot opens the block
        // chest.
        Run("tap TimeTreasureBoxPanel#2.ButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.BlockTreasureState1, Step());
        Run("tap TimeTreasureBoxPanel.ButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.BlockTreasureState2, Step());
        CloseCard("BlockTreasurePanel", TutorialManager.TutorialState.SkillTreasureState1);
        Run("tap TimeTreasureBoxPanel#2.ButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.SkillTreasureState2, Step());
        CloseCard("SkillTreasurePanel", TutorialManager.TutorialState.ShopState);

        // The shop, then the deck's block and skill steps, then the gift.
        Run("tap FooterPanel.ShopButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.ShopForDeckState, Step());
        Run("tap FooterPanel.DeckButtonClicked");
        Assert.Equal(TutorialManager.TutorialState.DeckBlockState, Step());
        // The deck step moves on when the player swaps two cards by dragging one onto the other.
        Run("drag Card#2 Card");
        Assert.Equal(TutorialManager.TutorialState.DeckSkillState, Step());
        Next("TutorialMessagePanel");
        Assert.Equal(TutorialManager.TutorialState.FinishState, Step());
        Next("TutorialMessagePanel");
        Assert.True(TutorialManager.Instance().IsTutorialFinish());
        int coins = CoinManager.Instance().GetCoin();
        Run("tap CoinPresentPanel.GetButtonClicked");
        // The gift adds exactly 150 coins.
        Assert.True(WaitUntil(() => CoinManager.Instance().GetCoin() == coins + 150, 2f));
        Wait(0.5f);
        Assert.False(Find<CoinPresentPanel>().gameObject.activeSelf);

        // A restart rebuilds the scene from saved prefs: the sign-in panel stays hidden, and the
        // name and coins, gift included, remain.
        PlayerLoop.Reset();
        SceneBuilder.Build();
        PlayerLoop.Step();
        Wait(0.2f);
        Assert.False(Find<Login2Panel>().gameObject.activeSelf);
        Assert.True(Find<TopPanel>().gameObject.activeInHierarchy);
        Assert.Contains("userName text=\"Alice\"", Run("show ProfilePanel"));
        Assert.Equal(coins + 150, CoinManager.Instance().GetCoin());
    }

    [Fact]
    public void ANewPlayerSeesTheSignInPanelAndNoScriptFailsAtLaunch()
    {
        Wait(0.2f);
        Assert.True(Find<Login2Panel>().gameObject.activeInHierarchy);
        string log = TakeLog();
        // Any exception logged during launch fails the test.
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void BackKeyOnTheTopScreenAsksWhetherToQuit()
    {
        Wait(0.2f);
        AndroidExitPanel exitPanel = Find<AndroidExitPanel>();
        Assert.False(exitPanel.gameObject.activeSelf);
        // One press of Escape opens the quit panel and a second closes it.
        Run("key Escape");
        Wait(0.1f);
        Assert.True(exitPanel.gameObject.activeSelf);
        Run("key Escape");
        Wait(0.5f);
        Assert.False(exitPanel.gameObject.activeSelf);
    }
}
