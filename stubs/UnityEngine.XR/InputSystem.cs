// Stand-in for Unity's Input System package (UnityEngine.InputSystem). Not Unity: an action is
// pressed and released by the host (EngineHost.Host.PressAction/ReleaseAction), not by a device.
using System;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext { }

        // Subscribers and the pressed state are not copied by Instantiate.
        [field: NonSerialized] public event Action<CallbackContext> performed;
        [field: NonSerialized] public event Action<CallbackContext> canceled;
        [NonSerialized] bool pressed;

        /// <summary>A press fires performed; pressing a held action does nothing.</summary>
        internal void Press()
        {
            if (pressed) return;
            pressed = true;
            performed?.Invoke(default);
        }

        /// <summary>A release fires canceled; releasing an action that is not held does nothing.</summary>
        internal void Release()
        {
            if (!pressed) return;
            pressed = false;
            canceled?.Invoke(default);
        }
    }

    public struct InputActionProperty
    {
        public InputActionProperty(InputAction action) { this.action = action; }
        public InputAction action { get; }
    }

    public class InputActionReference
    {
        /// <summary>The referenced action; one exists from the start.</summary>
        public InputAction action { get; set; } = new InputAction();
    }
}
