// The host's side of the engine stand-in: what the start (example/) and the tests use to build
// scenes, run frames and feed input. Not Unity API; Unity's own player plays this part.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EngineHost
{
    public static partial class Host
    {
        /// <summary>Registers the builder that creates a scene's objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action builder) => Engine.scenes[name] = builder;
        /// <summary>Destroys the loaded objects and runs the named builder (SceneManager.LoadScene).</summary>
        public static void LoadScene(string name) => Engine.RequestLoad(name);
        /// <summary>Runs one frame, as DESIGN.md lists its steps.</summary>
        public static void Frame()
        {
            if (Engine.inFrame) throw new InvalidOperationException("Host.Frame called inside a frame");
            Engine.RunFrame(FrameStarted);
        }
        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        /// <summary>Runs frames until that much simulated time has passed (or Quit is requested).</summary>
        public static void RunSeconds(float seconds)
        {
            double end = Time.s_time + seconds - 1e-9;
            while (Time.s_time < end && !QuitRequested) Frame();
        }
        /// <summary>For tests: destroys every object (scene, prefabs), time back to 0,
        /// input and GUI records cleared, QuitRequested false. Registered scenes stay.</summary>
        public static void Reset()
        {
            Engine.Reset();
            PointerTarget = null;
            PointerOffset = Vector3.zero;
            PointerOverUI = false;
            QuitRequested = false;
            Guard(OnReset);
        }
        /// <summary>Other parts of the stand-in clear their own state here on Reset.</summary>
        internal static Action OnReset;

        /// <summary>Set by Application.Quit; the host ends after the frame.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Called at the start of every frame (the Photon stand-in delivers queued events here).</summary>
        public static event Action FrameStarted;
        /// <summary>The audio step of the frame; set by the audio part of the stand-in.</summary>
        internal static Action AudioStep;

        /// <summary>Takes go and its children out of the scene (not found, not run) and keeps it for Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go) => Engine.MakePrefab(go);

        // ---- input for the next frame ----
        public static Vector3 MousePosition { get => Input.s_mouse; set => Input.s_mouse = value; }
        /// <summary>GetMouseButtonDown true in the next frame, GetMouseButton while held.</summary>
        public static void PressMouse(int button = 0) { Input.s_nextDown.Add(button); Input.s_held.Add(button); }
        /// <summary>GetMouseButtonUp true in the next frame.</summary>
        public static void ReleaseMouse(int button = 0) { Input.s_nextUp.Add(button); Input.s_held.Remove(button); }
        /// <summary>GetKeyDown(key) true in the next frame only; key as Unity's string names ("space", "return", "r", "left ctrl").</summary>
        public static void PressKey(string key) => Input.s_nextKeys.Add(key);
        /// <summary>GetKey(key) while held.</summary>
        public static void HoldKey(string key, bool held)
        {
            if (held) { if (Input.s_keysHeld.Add(key)) Input.s_nextKeys.Add(key); }
            else Input.s_keysHeld.Remove(key);
        }
        /// <summary>Next frame: mouseScrollDelta.y, GetAxis("Mouse ScrollWheel"), and a ScrollWheel Event in OnGUI.</summary>
        public static void Scroll(float dy) => Input.s_nextScroll += dy;
        /// <summary>Next frame: Event.current.clickCount == 2.</summary>
        public static void DoubleClick() => Input.s_nextDouble = true;
        /// <summary>What Physics.Raycast hits (null: nothing) and whose OnMouse* messages run.</summary>
        public static GameObject PointerTarget { get; set; }
        /// <summary>The hit point is the target's position plus this.</summary>
        public static Vector3 PointerOffset { get; set; }
        /// <summary>Read by the EventSystem stand-in (IsPointerOverGameObject).</summary>
        public static bool PointerOverUI { get; set; }
        /// <summary>GUI.Button with that text returns true in the next frame.</summary>
        public static void ClickGui(string label) => GUI.s_nextClicks.Add(label);
        /// <summary>Texts drawn by GUI.Label/Button in the last frame.</summary>
        public static IReadOnlyList<string> GuiLabels => GUI.s_drawn;

        /// <summary>OnTriggerEnter on obj's behaviours, with other's Collider.</summary>
        public static void Touch(GameObject obj, GameObject other) => Engine.SendTo(obj, "OnTriggerEnter", other?.GetComponent<Collider>());
        /// <summary>OnTriggerExit on obj's behaviours, with other's Collider.</summary>
        public static void Leave(GameObject obj, GameObject other) => Engine.SendTo(obj, "OnTriggerExit", other?.GetComponent<Collider>());

        /// <summary>A scene object by name, active or not (the start's commands name objects so).</summary>
        public static GameObject FindAny(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

        internal static IEnumerable<GameObject> ActiveObjects() => Engine.objects.Where(g => g.activeInHierarchy).ToList();
        /// <summary>Runs a, logging an exception as a message's exception is logged.</summary>
        public static void Guard(Action a)
        {
            if (a == null) return;
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
