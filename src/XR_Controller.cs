/*
 * Turns one input action's press and release into two UnityEvents for teleport mode: a press fires
 * onTeleportActivate at once, and a release fires onTeleportCancel only after a 0.1 second delay.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Events;
using UnityEngine.XR.Interaction.Toolkit;

public class XR_Controller : MonoBehaviour
{
    public GameObject baseControllerObj;
    public GameObject teleportationObj;
    public InputActionReference teleportationActivationRef;

    public UnityEvent onTeleportActivate;
    public UnityEvent onTeleportCancel;
    private void OnEnable()
    {
        teleportationActivationRef.action.performed += TeleportModeActivate;
        teleportationActivationRef.action.canceled += TeleportModeCancel;
    }



    private void TeleportModeActivate(InputAction.CallbackContext obj)
    {
        onTeleportActivate.Invoke();
    }

    private void TeleportModeCancel(InputAction.CallbackContext obj)
    {
        // Invoke finds the method by its string name, so renaming DeactivateTeleporter silently
        // stops the cancel event; the delay makes cancel listeners run a tenth of a second after
        // release rather than in the same frame.
        Invoke("DeactivateTeleporter", 0.1f);
    }

    private void DeactivateTeleporter()
    {
        Debug.Log("Deactivated Teleporter");
        onTeleportCancel.Invoke();   
    }

    private void OnDisable()
    {
        teleportationActivationRef.action.performed -= TeleportModeActivate;
        teleportationActivationRef.action.canceled -= TeleportModeCancel;
    }
}
