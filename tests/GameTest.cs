/*
 * Base of the tests: each test starts the engine stand-in with the host's scenes in a data folder
 * of its own, collects the Debug.Log output, and stops the engine when done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Log = new List<string>();
    static bool registered;

    protected GameTest()
    {
        if (!registered)
        {
            Program.RegisterScenes();
            registered = true;
        }
        Engine.LogSink = Log.Add;
    }

    /// <summary>Starts the game at a scene; starting again with the same folder is a later launch.</summary>
    protected void Launch(int scene = 0)
    {
        Engine.Start(DataDir, scene);
    }

    /// <summary>Whether an active object's path ends with this one.</summary>
    protected static bool Shown(string path)
    {
        return Pointer.FindAll(path).Any();
    }

    protected static string Text(string path)
    {
        return Pointer.FindAll(path).First().GetComponent<Text>().text;
    }

    protected static int Money
    {
        get { return UnityEngine.Object.FindObjectOfType<GameManager>().collectedMoney; }
    }

    public void Dispose()
    {
        Engine.Stop();
        Engine.LogSink = Console.WriteLine;
        if (Directory.Exists(DataDir))
            Directory.Delete(DataDir, true);
    }
}
