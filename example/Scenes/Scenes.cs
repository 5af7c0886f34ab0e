// Registers every scene's builder with the host. Scenes are not Unity scene files: each builder
// creates only the objects, names, tags and field values that the scripts look up
// (shared SCENES.md), with plain placeholders for art.
using System.Collections.Generic;
using EngineHost;

public static partial class Scenes
{
    /// <summary>The start's short names for the scenes.</summary>
    public static readonly Dictionary<string, string> Names = new Dictionary<string, string>
    {
        { "studio", "NewRoom_Vive_12ch" }, { "menu", "MainMenu" }, { "lobby", "PUN_Lobby" }, { "launcher", "Launcher" },
    };

    public static void RegisterAll()
    {
        Host.RegisterScene("NewRoom_Vive_12ch", BuildStudio);
        Host.RegisterScene("MainMenu", BuildMainMenu);
        Host.RegisterScene("PUN_Lobby", BuildLobby);
        Host.RegisterScene("Launcher", BuildLauncher);
    }
}
