// The host's side of the engine stand-in: what the start (example/) and the tests use to build
// scenes, run frames and feed input. Not Unity API; Unity's own player plays this part.
using System;
using UnityEngine;

namespace EngineHost
{
    public static partial class Host
    {
        /// <summary>Registers the builder that creates a scene's objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action builder) => throw null;
        /// <summary>Destroys the loaded objects and runs the named builder (SceneManager.LoadScene).</summary>
        public static void LoadScene(string name) => throw null;
        /// <summary>Runs one frame, as DESIGN.md lists its steps.</summary>
        public static void Frame() => throw null;
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>Set by Application.Quit; the host ends after the frame.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Called at the start of every frame (the Photon stand-in delivers queued events here).</summary>
        public static event Action FrameStarted;
        /// <summary>The audio step of the frame; set by the audio part of the stand-in.</summary>
        internal static Action AudioStep;
    }
}
