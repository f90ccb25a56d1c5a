using System;
using System.IO;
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
