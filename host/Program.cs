using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game and plays it from typed commands, one a line:
///   wait N      - N seconds of frames
///   tap PATH    - taps the button at the object's path
///   key escape  - presses the back key for a frame
///   show        - prints the screen
/// The save lives in --save DIR, else $GAME_SAVE_DIR, else ./save; --screen WxH sets the screen.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--save")
                Application.persistentDataPath = args[i + 1];
            else if (args[i] == "--screen")
                Screen.SetResolution(int.Parse(args[i + 1].Split('x')[0]), int.Parse(args[i + 1].Split('x')[1]), true);
        }
        Application.persistentDataPath = Path.GetFullPath(Application.persistentDataPath);

        GameHost.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] command = line.Trim().Split(' ', 2);
            if (command[0] == "" || command[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (command[0])
                {
                    case "wait":
                        Engine.Run(float.Parse(command[1], System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    case "tap":
                        GameHost.Tap(command[1]);
                        break;
                    case "key":
                        Engine.PressKey(Enum.Parse<KeyCode>(command[1], true));
                        Engine.Frame();
                        break;
                    case "show":
                        Console.Write(GameHost.Show());
                        break;
                    default:
                        Console.WriteLine("commands: wait N, tap PATH, key escape, show");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }
}
