// The engine's part of the game: the player loop. Frames of 1/60 s; commands, one a line, from
// standard input: tap NAME [N], swipe up|down|left|right, wait SECONDS, back, pause, resume,
// screen. End of input quits. The data folder is the setting GAME_DATA_DIR (default ./savedata).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.SetDataFolder(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "savedata");
        Scenes.Register();
        Host.LoadScene("Splash");
        Host.Run(0.5f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Execute(line);
        }
        Host.Quit();
    }

    public static void Execute(string line)
    {
        var parts = line.Split(' ', 2);
        var argument = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "tap":
                int space = argument.LastIndexOf(' ');
                bool counted = space > 0 && int.TryParse(argument.Substring(space + 1), out _);
                if (!(counted ? Host.Tap(argument.Substring(0, space), int.Parse(argument.Substring(space + 1))) : Host.Tap(argument)))
                {
                    Console.WriteLine("no active button " + argument);
                }
                Host.Run(0.1f);
                break;
            case "swipe":
                var delta = argument == "up" ? new Vector2(0, 400) : argument == "down" ? new Vector2(0, -400)
                    : argument == "left" ? new Vector2(-400, 0) : new Vector2(400, 0);
                Host.Swipe(delta);
                break;
            case "wait":
                Host.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "back":
                Host.Key(KeyCode.Escape);
                break;
            case "pause":
                Host.Pause(true);
                Host.Frame();
                break;
            case "resume":
                Host.Pause(false);
                Host.Frame();
                break;
            case "screen":
                Console.Write(Host.Dump());
                break;
            default:
                Console.WriteLine("unknown command " + parts[0]);
                break;
        }
    }
}
