// The host's side of the XR stand-in: what the start (example/) and the tests use to play a
// controller. Not Unity API; the XR runtime and the interaction manager play this part.
// (The controller's transform is moved and turned directly.)
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.XR.Interaction.Toolkit;

namespace EngineHost
{
    public static partial class Host
    {
        /// <summary>Every ActionBasedController.SendHapticImpulse call, in order.</summary>
        public static readonly List<(ActionBasedController controller, float amplitude, float duration)> HapticImpulses =
            new List<(ActionBasedController controller, float amplitude, float duration)>();

#pragma warning disable CA2255 // registers with Host.Reset when the stand-in loads
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void ClearHapticsOnReset() => OnReset += HapticImpulses.Clear;

        /// <summary>The interactor starts hovering target (which holds an XRBaseInteractable): fires hoverEntered.</summary>
        public static void XRHoverEnter(XRBaseInteractor interactor, GameObject target)
        {
            if (interactor.isActiveAndEnabled) interactor.hoverEntered.Invoke(new HoverEnterEventArgs { interactableObject = Interactable(target) });
        }

        /// <summary>The interactor stops hovering target: fires hoverExited.</summary>
        public static void XRHoverExit(XRBaseInteractor interactor, GameObject target)
        {
            if (interactor.isActiveAndEnabled) interactor.hoverExited.Invoke(new HoverExitEventArgs { interactableObject = Interactable(target) });
        }

        /// <summary>The interactor selects (grabs) target: fires selectEntered.</summary>
        public static void XRSelectEnter(XRBaseInteractor interactor, GameObject target)
        {
            if (interactor.isActiveAndEnabled) interactor.selectEntered.Invoke(new SelectEnterEventArgs { interactableObject = Interactable(target) });
        }

        /// <summary>The interactor lets target go: fires selectExited.</summary>
        public static void XRSelectExit(XRBaseInteractor interactor, GameObject target)
        {
            if (interactor.isActiveAndEnabled) interactor.selectExited.Invoke(new SelectExitEventArgs { interactableObject = Interactable(target) });
        }

        /// <summary>Presses the action (a controller button): fires performed.</summary>
        public static void PressAction(InputAction action) => action.Press();

        /// <summary>Releases the action: fires canceled.</summary>
        public static void ReleaseAction(InputAction action) => action.Release();

        static XRBaseInteractable Interactable(GameObject target)
        {
            var interactable = target.GetComponent<XRBaseInteractable>();
            if (interactable == null) throw new ArgumentException(target.name + " has no XRBaseInteractable");
            return interactable;
        }
    }
}
