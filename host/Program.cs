using System;
using UnityEngine;

// Plays Unity's part: starts the game-data server stand-in, loads the first scene (Splash, or the one named as
// the argument, e.g. Sandbox) and runs the typed commands
// (one a line, from standard input) until `quit`, the end of the input or Application.Quit.
public static class Program
{
    public static int Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "Splash");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Host.Execute(line);
            if (output == null)
            {
                break;
            }
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        Host.Stop();
        return 0;
    }
}
