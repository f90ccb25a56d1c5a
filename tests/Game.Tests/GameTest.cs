using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The frame loop and the game's singletons are static: every test runs alone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>
/// Base of the game tests: a fresh save folder (GAME_DATA_DIR) and server file (FIREBASE_DB), a clean
/// engine, and the scene the start builds; the test then plays through the console or the buttons' methods.
/// </summary>
[Collection("Game")]
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir;
    protected readonly string FirebaseDir;

    protected GameTest()
    {
        string root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        DataDir = Path.Combine(root, "savedata");
        FirebaseDir = Path.Combine(root, "server");
        Directory.CreateDirectory(DataDir);
        Directory.CreateDirectory(FirebaseDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("FIREBASE_DB", Path.Combine(FirebaseDir, "firebase.json"));
        PlayerLoop.Reset();
        SceneBuilder.Build();
        PlayerLoop.Step();
    }

    /// <summary>Runs one console command (and a few frames); returns what it printed and the log.</summary>
    protected string Run(string consoleLine)
    {
        return DevConsole.Execute(consoleLine);
    }

    /// <summary>Runs frames for that many seconds of real time.</summary>
    protected void Wait(float seconds)
    {
        PlayerLoop.Run(seconds);
    }

    /// <summary>Runs frames until the condition holds or the time is up; returns the condition.</summary>
    protected bool WaitUntil(Func<bool> condition, float timeoutSeconds)
    {
        return PlayerLoop.RunUntil(condition, timeoutSeconds);
    }

    /// <summary>The first component of that type in the scene (active objects first, then inactive ones).</summary>
    protected T Find<T>() where T : Component
    {
        return PlayerLoop.Find<T>(true);
    }

    /// <summary>Calls script code the way the frame loop does (its task continuations come back to the loop).</summary>
    protected void OnLoop(Action action)
    {
        PlayerLoop.RunScript(action);
    }

    /// <summary>The Debug.Log lines written since the last command.</summary>
    protected string TakeLog()
    {
        return DevConsole.TakeLog();
    }

    // In a started CPU battle: the player places one block when black, then the CPU's clock runs out (a win).
    protected void WinByTheCpuClock()
    {
        GameManager game = GameManager.Instance();
        if (game.Player1.IsBlack)
        {
            Assert.True(WaitUntil(() => game.gameState == GameManager.GameState.OnPlayer1 && game.Player1.CanDrag()
                && game.Player1.BlockBoxes()[0].currentBlock != null
                && game.Player1.BlockBoxes()[0].currentBlock.GetComponentInChildren<DragAndDropItem>().enabled, 20));
            CellInfo cell = BoardManager.Instance().PlacableCellList(0).First(c => c.isPlacable);
            Run("drag BlockBox " + cell.x + " " + cell.y);
        }
        Assert.True(WaitUntil(() => game.gameState == GameManager.GameState.OnPlayer2, 10), "the CPU never got the turn");
        OnLoop(() => BattleTimeManager.Instance().SetLeftTimeByColor(game.Player2.IsBlack, 0.5f));
        Assert.True(WaitUntil(() => ModeManager.Instance().GetMode() == ModeManager.Mode.Result, 15), "the CPU's clock did not run out");
    }

    public virtual void Dispose()
    {
        PlayerLoop.Reset();
        try
        {
            Directory.Delete(Path.GetDirectoryName(DataDir), true);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
}
