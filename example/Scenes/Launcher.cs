// The the launcher scene: the objects its scripts look up (shared SCENES.md).
using UnityEngine;

public static partial class Scenes
{
    static void BuildLauncher()
    {
    }
}
