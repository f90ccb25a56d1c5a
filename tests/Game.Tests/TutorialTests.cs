using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tutorial as a new player meets it. The scene's objects are read by type name, so this file
// builds while the classes it reads are still joining the build.
public class TutorialTests : GameTest
{
    private static Component Named(string typeName)
    {
        foreach (GameObject root in new[] { SceneBuilder.Manager, SceneBuilder.Board, SceneBuilder.Canvas })
        {
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
            {
                if (c.GetType().Name == typeName)
                {
                    return c;
                }
            }
        }
        throw new InvalidOperationException("no " + typeName + " in the scene");
    }

    private static object Call(object target, string name, params object[] args)
    {
        Type type = target.GetType();
        PropertyInfo property = type.GetProperty(name);
        if (property != null && args.Length == 0)
        {
            return PlayerLoop.RunScript(() => property.GetValue(target));
        }
        FieldInfo field = type.GetField(name);
        if (field != null && args.Length == 0)
        {
            return field.GetValue(target);
        }
        foreach (MethodInfo method in type.GetMethods())
        {
            if (method.Name == name && method.GetParameters().Length == args.Length)
            {
                return PlayerLoop.RunScript(() => method.Invoke(target, args));
            }
        }
        throw new MissingMemberException(type.Name, name);
    }

    private static string TutorialState()
    {
        return Call(Named("TutorialManager"), "tutorialState").ToString();
    }

    private static string BattleState()
    {
        return Call(Named("TutorialBattleManager"), "tutorialState").ToString();
    }

    private void Tap(string line, string expectInLog = null)
    {
        string output = Run("tap " + line);
        foreach (string own in new[] { "at TutorialManager.", "at TutorialBattleManager.", "at TopPanel.", "at GamePanel.", "at TutorialMessagePanel.", "at BattleTutorialDescriptionPanel." })
        {
            Assert.DoesNotContain(own, output);
        }
        if (expectInLog != null)
        {
            Assert.Contains(expectInLog, output);
        }
    }

    [Fact]
    public void FirstBattleIsTheTutorialBattleAndItsStepsGateTheBoard()
    {
        Tap("TutorialManager.StartTutorial", "SetState : Initial1State");
        Tap("TutorialMessagePanel.NextButtonClicked", "SetState : BattleState");
        Tap("TopPanel.BattleButtonClicked");
        Tap("ItemPanel.BattleButtonClicked");

        Assert.True(WaitUntil(() => BattleState() == "InitialState", 15f), "the tutorial battle did not start: " + BattleState());
        Assert.True((bool)Call(Named("TutorialBattleManager"), "IsBattleTutorial"));

        // Three explanation steps, then the first step where the player places a block.
        Tap("BattleTutorialDescriptionPanel.NextButtonClicked");
        Tap("BattleTutorialDescriptionPanel.NextButtonClicked");
        Assert.False((bool)Call(Named("TutorialBattleManager"), "IsDragState"));
        Tap("BattleTutorialDescriptionPanel.NextButtonClicked");
        Assert.Equal("CanPutState3", BattleState());
        Assert.True((bool)Call(Named("TutorialBattleManager"), "IsDragState"));

        // Whichever box is dragged, the board accepts the tutorial's one cell only.
        Component board = Named("BoardManager");
        Call(board, "BoardReady", 0);
        int placable = 0;
        string where = "";
        foreach (object info in (IEnumerable)Call(board, "GetCellInfoes"))
        {
            if ((bool)info.GetType().GetField("isPlacable").GetValue(info))
            {
                placable++;
                where = info.GetType().GetField("x").GetValue(info) + "," + info.GetType().GetField("y").GetValue(info);
            }
        }
        Assert.Equal(1, placable);
        Assert.Equal("8,7", where);

        // Only the step's box can be picked up.
        Wait(0.1f);
        IList boxes = (IList)Call(Call(Named("GameManager"), "Player1"), "BlockBoxes");
        for (int i = 0; i < 3; i++)
        {
            Component group = (Component)Call(Call(boxes[i], "currentBlock"), "GetCurrentGroup");
            Behaviour drag = null;
            foreach (Component c in group.GetComponents<Component>())
            {
                if (c.GetType().Name == "DragAndDropItem")
                {
                    drag = (Behaviour)c;
                }
            }
            Assert.Equal(i == 2, drag.enabled);
        }

        // The step's block onto its cell; the CPU answers with its scripted move and the next
        // explanation follows.
        string before = Run("board");
        Run("drag BlockBox#1 8 7");
        Assert.Equal(before, Run("board"));
        Run("drag BlockBox#3 8 7");
        Assert.NotEqual(before, Run("board"));
        Assert.True(WaitUntil(() => BattleState() == "SurroundState1", 20f), BattleState());
    }

    [Fact]
    public void MenuTutorialRunsToTheEndAndGivesTheCoinGiftOnce()
    {
        Component tutorial = Named("TutorialManager");
        Tap("TutorialManager.StartTutorial");
        Tap("TutorialMessagePanel.NextButtonClicked", "SetState : BattleState");
        // The result screen of the tutorial battle, then its Close.
        Tap("TutorialManager.FinishBattle");
        Tap("TutorialManager.NextState");
        // The treasure description passes on by itself.
        Assert.True(WaitUntil(() => TutorialState() == "BlockTreasureState1", 2f), TutorialState());

        // While a chest step runs, the footer's other screens stay shut and do not move it on.
        Tap("FooterPanel.ShopButtonClicked");
        Assert.Equal("BlockTreasureState1", TutorialState());

        // The chest panels move the steps on when a chest opens and when it is closed.
        Tap("TutorialManager.NextState");
        Tap("TutorialManager.NextState");
        Tap("TutorialManager.NextState");
        Tap("TutorialManager.NextState");
        Assert.Equal("ShopState", TutorialState());
        Tap("FooterPanel.ShopButtonClicked");
        Assert.Equal("ShopForDeckState", TutorialState());
        Tap("FooterPanel.DeckButtonClicked");
        Assert.Equal("DeckBlockState", TutorialState());
        // The deck step moves on when the player swaps two cards by dragging one onto the other.
        Run("drag Card#2 Card");
        Assert.Equal("DeckSkillState", TutorialState());
        Tap("TutorialMessagePanel.NextButtonClicked", "SetState : FinishState");
        Assert.False((bool)Call(tutorial, "IsTutorialFinish"));
        Tap("TutorialMessagePanel.NextButtonClicked");
        Assert.True((bool)Call(tutorial, "IsTutorialFinish"));

        Component coins = Named("CoinManager");
        int before = (int)Call(coins, "GetCoin");
        Assert.True(Named("CoinPresentPanel").gameObject.activeSelf);
        Tap("CoinPresentPanel.GetButtonClicked");
        Wait(0.5f);
        Assert.Equal(before + 150, (int)Call(coins, "GetCoin"));

        // Finished for good: further steps neither reopen the gift nor pay it again.
        Assert.False(Named("CoinPresentPanel").gameObject.activeSelf);
        Tap("TutorialManager.NextState");
        Assert.False(Named("CoinPresentPanel").gameObject.activeSelf);
        Assert.Equal(before + 150, (int)Call(coins, "GetCoin"));
    }

    [Fact]
    public void ANewPlayerSeesTheSignInPanelAndNoScriptFailsAtLaunch()
    {
        Wait(0.2f);
        Assert.True(Named("Login2Panel").gameObject.activeInHierarchy);
        string log = TakeLog();
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void BackKeyOnTheTopScreenAsksWhetherToQuit()
    {
        Wait(0.2f);
        Component exitPanel = Named("AndroidExitPanel");
        Assert.False(exitPanel.gameObject.activeSelf);
        Run("key Escape");
        Wait(0.1f);
        Assert.True(exitPanel.gameObject.activeSelf);
        Run("key Escape");
        Wait(0.5f);
        Assert.False(exitPanel.gameObject.activeSelf);
    }
}
