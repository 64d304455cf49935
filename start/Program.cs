using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Plays the engine's part: registers the two scenes, loads the splash and runs frames on the
/// player's actions read from standard input, one a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        ObscuredPrefs.path = "prefs.txt";
        Scenes.Register();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Host.Do(line);
        }
    }
}
