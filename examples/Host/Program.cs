/*
 * Plays Unity's part for the game: registers the scenes Main (build index 0) and Game (1), built
 * from the scene files in Scenes/, sets the data folder from the first argument, steps frames of
 * 1/30 s paced to the wall clock and reads commands from standard input:
 *   tap PATH                      click the active button whose path ends with PATH
 *   drag PATH DX DY SECONDS       drag from the object's centre by (DX, DY) pixels over SECONDS
 *   wait SECONDS                  let the game run
 *   look                          print the active texts, buttons and open dialogs
 *   quit                          stop
 * It stops when the game calls Application.Quit or the input ends.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Program
{
    const float Frame = 1f / 30;
    static readonly Stopwatch clock = Stopwatch.StartNew();
    static double next;
    static bool stop;

    public static void RegisterScenes()
    {
        Engine.AddScene("Main", () => Engine.Spawn("Scenes/Main.json"));
        Engine.AddScene("Game", () =>
        {
            Engine.Spawn("Scenes/Game.json");
            Engine.Spawn("Scenes/GameUI.json");
        });
    }

    public static int Main(string[] args)
    {
        RegisterScenes();
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;)
                commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();
        // Started after the reader, so piped commands are queued before the first frame.
        Engine.Start(args.Length > 0 ? args[0] : "save");
        next = clock.Elapsed.TotalSeconds;
        while (!Engine.QuitRequested && !stop)
        {
            if (commands.TryTake(out string line))
                Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            else if (commands.IsCompleted)
                break;
            else
                Tick();
        }
        Engine.Stop();
        return 0;
    }

    static void Tick()
    {
        next += Frame;
        double wait = next - clock.Elapsed.TotalSeconds;
        if (wait > 0)
            Thread.Sleep(TimeSpan.FromSeconds(wait));
        Engine.Step(Frame);
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Run(string[] words)
    {
        if (words.Length == 0)
            return;
        Console.WriteLine("> " + string.Join(' ', words));
        switch (words[0])
        {
            case "tap":
                if (!Pointer.Tap(words[1]))
                    Console.WriteLine("no active button " + words[1]);
                break;
            case "drag":
                if (!Pointer.Drag(words[1], new Vector2(Number(words[2]), Number(words[3])), Number(words[4]), Tick))
                    Console.WriteLine("nothing to drag at " + words[1]);
                break;
            case "wait":
                for (float t = 0; t < Number(words[1]) && !Engine.QuitRequested; t += Frame)
                    Tick();
                break;
            case "look":
                Look();
                break;
            case "quit":
                stop = true;
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    static void Look()
    {
        foreach (Dialog dialog in UnityEngine.Object.FindObjectsOfType<Dialog>())
            Console.WriteLine("dialog " + dialog.name);
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            Console.WriteLine("button " + Pointer.PathOf(button.transform) + (button.interactable ? "" : " (disabled)"));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine($"text {Pointer.PathOf(text.transform)}: {text.text}");
    }
}
