// The start: plays Unity's part for the studio's scripts. It registers every scene, loads the one
// asked for, and reads typed commands, one a line, until `quit` or the end of input (a file dialog
// reads the next line). See README.md for the commands.
using System;
using EngineHost;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "studio";
        string wav = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--wav" && i + 1 < args.Length) wav = args[++i];
            else scene = args[i];
        }
        Scenes.RegisterAll();
        if (!Scenes.Names.TryGetValue(scene, out string sceneName))
        {
            Console.Error.WriteLine("Unknown scene " + scene + "; use studio, menu, lobby or launcher");
            return 2;
        }
        Host.LoadScene(sceneName);
        if (wav != null) Host.StartWav(wav);
        Host.Frame(); // the first frame (Starts run) comes before any input, as in the player
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { if (!Commands.Run(line)) break; }
            catch (Exception e) { Console.Error.WriteLine(e.Message); }
        }
        if (wav != null) Host.StopWav();
        return 0;
    }
}
