// Stand-in for Unity's XR settings (UnityEngine.XR) and the XR Interaction Toolkit
// (UnityEngine.XR.Interaction.Toolkit). Not Unity: there is no headset; the host fires the
// interactors' events and presses the controllers' actions (EngineHost.Host).
using UnityEngine.Events;
using UnityEngine.InputSystem;

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool showDeviceView { get; set; } = true;
    }
}

namespace UnityEngine.XR.Interaction.Toolkit
{
    public class XRBaseInteractable : MonoBehaviour { }

    public class XRSimpleInteractable : XRBaseInteractable { }

    public class HoverEnterEventArgs { public XRBaseInteractable interactableObject { get; set; } }
    public class HoverExitEventArgs { public XRBaseInteractable interactableObject { get; set; } }
    public class SelectEnterEventArgs { public XRBaseInteractable interactableObject { get; set; } }
    public class SelectExitEventArgs { public XRBaseInteractable interactableObject { get; set; } }

    public class XRBaseInteractor : MonoBehaviour
    {
        public UnityEvent<HoverEnterEventArgs> hoverEntered { get; set; } = new UnityEvent<HoverEnterEventArgs>();
        public UnityEvent<HoverExitEventArgs> hoverExited { get; set; } = new UnityEvent<HoverExitEventArgs>();
        public UnityEvent<SelectEnterEventArgs> selectEntered { get; set; } = new UnityEvent<SelectEnterEventArgs>();
        public UnityEvent<SelectExitEventArgs> selectExited { get; set; } = new UnityEvent<SelectExitEventArgs>();
    }

    public class ActionBasedController : MonoBehaviour
    {
        /// <summary>The trigger; its action exists from the start.</summary>
        public InputActionProperty activateAction { get; set; } = new InputActionProperty(new InputAction());

        /// <summary>Records the impulse in EngineHost.Host.HapticImpulses (there is no device).</summary>
        public bool SendHapticImpulse(float amplitude, float duration)
        {
            EngineHost.Host.HapticImpulses.Add((this, amplitude, duration));
            return true;
        }
    }
}
