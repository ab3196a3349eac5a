// Starts the player: dotnet run --project player [-- --prefs FILE], then one command a line.
using System;
using System.IO;

public static class Program {

    public static void Main(string[] args) {
        string prefs_file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-player", "prefs.json");
        if (args.Length == 2 && args[0] == "--prefs") {
            prefs_file = args[1];
        }
        Player.build(prefs_file);
        Player.frames(1);
        string line;
        while ((line = Console.ReadLine()) != null && Player.execute(line)) {}
        Console.WriteLine("[player] stopped");
    }
}
