// The start: builds the first scene of the game named on the command line and plays it from commands
// read on standard input, one a line (see README).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Only a first argument of tkc, in any letter case, picks TKC. No argument, or anything
        // else, gives HDC.
        GAMETYPE gt = args.Length > 0 && args[0].ToLowerInvariant() == "tkc" ? GAMETYPE.TKC : GAMETYPE.HDC;
        // Subscribed before the build, so the first level's load is printed too.
        Host.LevelLoaded += name => Console.WriteLine("[level] " + name);
        Scenes.RegisterLevels();
        Host.Build(() =>
        {
            Scenes.Persistent();
            Scenes.Launcher(gt);
        });
        // One step after the build, before any command is read.
        Host.Step();
        string line;
        // Stops on the host's quit flag or at the end of input.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without being echoed.
            if (w.Length == 0 || w[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            switch (w[0])
            {
                case "click":
                    // GameObject.Find matches by name and finds only active objects.
                    GameObject target = GameObject.Find(w[1]);
                    if (target == null)
                    {
                        Console.WriteLine("no object " + w[1]);
                        break;
                    }
                    Tap(target.transform.position);
                    break;
                case "tap":
                    // tap and drag take world coordinates. F parses them with the invariant
                    // culture, so 1.5 reads the same under any locale.
                    Tap(new Vector3(F(w[1]), F(w[2]), 0));
                    break;
                case "drag":
                    Drag(new Vector3(F(w[1]), F(w[2]), 0), new Vector3(F(w[3]), F(w[4]), 0));
                    break;
                case "key":
                    // The word must match a KeyCode member name, such as Escape.
                    Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                    Host.Step();
                    break;
                case "wait":
                    Host.Seconds(F(w[1]));
                    break;
                case "native":
                    GameObject receiver = GameObject.Find(w[1]);
                    if (w.Length > 3)
                    {
                        // Words after the method name are joined back with single spaces into one
                        // string argument, so "native obj onMsg a b" sends onMsg with "a b".
                        receiver.SendMessage(w[2], string.Join(" ", w, 3, w.Length - 3));
                    }
                    else
                    {
                        receiver.SendMessage(w[2]);
                    }
                    Host.Step();
                    break;
                case "pause":
                case "resume":
                    // One case serves both words: pause passes true and resume passes false.
                    Host.Pause(w[0] == "pause");
                    Host.Step();
                    break;
                case "prefs":
                    foreach (var pref in Host.Prefs)
                    {
                        Console.WriteLine(pref.Key + "=" + pref.Value);
                    }
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown command " + w[0]);
                    break;
            }
        }
    }

    private static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>The pointer goes down and up at a world point's place on the screen.</summary>
    public static void Tap(Vector3 world)
    {
        // Down and up at the same screen point, then two steps.
        Vector3 at = Camera.main.WorldToScreenPoint(world);
        Host.PointerDown(at);
        Host.PointerUp(at);
        Host.Step(2);
    }

    /// <summary>A ten-step drag between two world points' places on the screen.</summary>
    public static void Drag(Vector3 fromWorld, Vector3 toWorld)
    {
        Vector3 from = Camera.main.WorldToScreenPoint(fromWorld), to = Camera.main.WorldToScreenPoint(toWorld);
        Host.PointerDown(from);
        // Ten moves at tenths of the way, i = 1 to 10, so the last move lands on the end point
        // before the release. Twelve steps follow.
        for (int i = 1; i <= 10; i++)
        {
            Host.PointerMove(Vector3.Lerp(from, to, i / 10f));
        }
        Host.PointerUp(to);
        Host.Step(12);
    }
}
