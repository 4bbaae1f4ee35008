using System;
using System.IO;

/// <summary>
/// The start: plays Unity's part. `dotnet run --project host [-- --editor]`, then typed commands
/// (see README.md) on standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The host reads the player's commands; GameHost.Start empties the game's own Console input.
        TextReader commands = Console.In;
        GameHost.Start(Array.IndexOf(args, "--editor") >= 0);
        string line;
        while (!UnityEngine.EngineLoop.QuitRequested && (line = commands.ReadLine()) != null)
        {
            if (!GameHost.Execute(line, Console.Out))
            {
                break;
            }
        }
        GameHost.Quit();
        return 0;
    }
}
