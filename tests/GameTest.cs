/*
 * Base of the tests: each test starts the engine stand-in with the host's scenes in a data folder
 * of its own, collects the Debug.Log output, and stops the engine when done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;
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

    public void Dispose()
    {
        Engine.Stop();
        Engine.LogSink = Console.WriteLine;
        if (Directory.Exists(DataDir))
            Directory.Delete(DataDir, true);
    }
}
