using IOspace2;
using Photon.Pun;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

/// <summary>
/// Abstract class containing generic variables and methods to be used by different
/// Input controller classes (ButtonInputController, KnobInputController, etc)
/// </summary>
[RequireComponent(typeof(XRSimpleInteractable))]
public abstract class IInputController : MonoBehaviour
{
    // Type definitions
    public enum InputType
    {
        Default,
        Button,
        Knob,
        Slider,
        Switch
    }

    [SerializeField] protected int mChannelID; // For future use; this type of variable will be useful in the IOSpace
    public int mSubID;
    // when it is time to refactor the physical input values into audio input values later on.
    // For example when a knob has rotation of 75 degrees, this would refer to value of one of the SIL's coefficients.
    [SerializeField] protected float pmValue;

    [SerializeField] public InputType mType; // Set this variable in editor

    [SerializeField] protected float scaleVal = 1;


    public IOnodeModuleType ModuleType;
    public ModuleParamType ParamType;
    public IOnode IOmodule;

    public abstract void UpdateParamPC(GameObject manager, float clickPositionDelta);

    public abstract void UpdateParamVIVE(GameObject manager, float clickPositionDelta, float currentPos, float addedNum,
        bool forPun = true);

    protected abstract void BridgeInput(bool forPun = false);

    /// <summary>
    ///     Updates the input object using an XR Hand Object
    /// </summary>
    /// <param name="handObj"> Pointer to XR Controller </param>
    public virtual void UpdateXR(GameObject handObj, float clickPositionDelta = 0, float currentPos = 0)
    {
    }

    public virtual float GetRadialVal()
    {
        return 0f;
    }

    public string[] GetTooltipValues()
    {
        if (IOmodule)
        {
            return IOmodule.GetParamValue(ParamType, mSubID);
        }
        else
        {
            return new string[3];
        }
    }

    public virtual float GetValue()
    {
        return pmValue;
    }

    public int ChannelID()
    {
        return mChannelID;
    }

    public void SendToPM()
    {
        GameObject.Find("Param_Manager").GetComponent<ParamManager>().UpdateParamInList(gameObject, pmValue);
    }

    public void LoadFromPM(float val)
    {
        if (mType == InputType.Knob)
            scaleVal = 600f / 274f; // a knob's value is 0-100 over 274 degrees, moved 6 degrees a step
        else if (mType == InputType.Slider)
            scaleVal = 2f;
        var diff = val - pmValue;
        if (mType != InputType.Button && mType != InputType.Switch)
            UpdateParamVIVE(gameObject, 0, 0, System.MathF.Round(diff / scaleVal));
        else
            UpdateParamPC(gameObject, val);
    }

    private void OnCollisionEnter(Collision other)
    {
        Debug.Log("Collided " + name);
    }

    public void SendtoIOModule()
    {
        if (IOmodule) IOmodule.ParamInput(ModuleType, ParamType, mSubID, pmValue);
    }

    public void TriggerHaptic(GameObject manager)
    {
        if (manager.GetComponentInParent<ActionBasedController>())
            manager.GetComponentInParent<ActionBasedController>().SendHapticImpulse(0.4f, 0.2f);
    }
}
