using UnityEngine;

/// <summary>
///     Class implementation of knob/button input controllers. The purpose of this class
///     is to verify that the physical rotation of the knob/button does not exceed its max range (i.e. 137).
///     Rotation of the gameobject is also verified to be within max rotation value to satisfy real life results.
///     After validated, the value is stored in index (param value) to be used by other game objects. It has a
///     min and max range from -137 to 137 with only a validation system in place (similar to other input controllers.
///     After the validation process passes, it gets ready to be sent to the Param manager.
///     One variation of this input is the invert rotation boolean variable.
///     When rotating the knob, the user could control the relative direction of the rotation.
/// </summary>
public class KnobInputController : IInputController
{
    private float knobRotation;
    private const float mKnobMaxRotation = 137f;

    public bool mInvertRotationDirection;
    public bool zeroInit=false;

    public float mKnobRotation
    {
        get { return knobRotation; }
        set
        {
            knobRotation = value;
            pmValue = GetValue();
        }
    }

    public KnobInputController()
    {
        mType = InputType.Knob;
    }


    public override void UpdateParamPC(GameObject manager, float clickPositionDelta)
    {
        if (!manager)
        {
            Debug.Log("Invalid Manager - Can't process button input");
            return;
        }

        // figure number of clicks moved up or down
        var mouseDeltaNormalized = clickPositionDelta * 0.1f;

        // Knob is moved in a way that it increases in value
        if (mouseDeltaNormalized > 0)
        {
            for (int i = 0; i < mouseDeltaNormalized; i++)
            {
                // 2 dimension dimension knob orientated in 3D world-top view point turns clockwise

                if (mKnobRotation < mKnobMaxRotation)
                {
                    mKnobRotation += 6f;
                    if (!mInvertRotationDirection)
                        transform.Rotate(0.0f, 6, 0.0f, Space.Self);
                    else
                        transform.Rotate(6.0f, 0, 0.0f, Space.Self);
                    if (mKnobRotation > mKnobMaxRotation)
                        mKnobRotation = mKnobMaxRotation;
                }
            }
        }
        // Knob is moved in a way that it decreases in value
        else if (mouseDeltaNormalized < 0)
            for (int i = 0; i > mouseDeltaNormalized; i--)
            {
                // 2 dimension dimension knob orientated in 3D world-top view point turns counter clockwise
                if (mKnobRotation > -mKnobMaxRotation)
                {
                    mKnobRotation -= 6f;
                    if (!mInvertRotationDirection)
                        transform.Rotate(0.0f, -6, 0.0f, Space.Self);
                    else
                        transform.Rotate(-6.0f, 0, 0.0f, Space.Self);
                    if (mKnobRotation < -mKnobMaxRotation)
                        mKnobRotation = -mKnobMaxRotation;
                }
            }

        BridgeInput();
    }

    public override void UpdateParamVIVE(GameObject manager, float clickPositionDelta, float currentPos, float addedNum,
        bool forPun = true)
    {
        var max = mKnobMaxRotation;
        if (addedNum > 0)
        {
            for (var i = 0; i < addedNum; i++)
            {
                if (mKnobRotation < max)
                {
                    if (!mInvertRotationDirection)
                        transform.Rotate(0.0f, 6, 0.0f, Space.Self);
                    else
                        transform.Rotate(6.0f, 0, 0.0f, Space.Self);
                    mKnobRotation += 6f;
                    if (mKnobRotation > max)
                        mKnobRotation = max;
                }
                else
                {
                    mKnobRotation = max;
                }
            }

            TriggerHaptic(manager);
        }
        else if (addedNum < 0)
        {
            for (var i = 0; i > addedNum; i--)
            {
                if (mKnobRotation > -max)
                {
                    if (!mInvertRotationDirection)
                        transform.Rotate(0.0f, -6, 0.0f, Space.Self);
                    else
                        transform.Rotate(-6.0f, 0, 0.0f, Space.Self);
                    mKnobRotation -= 6f;
                    if (mKnobRotation < -max)
                        mKnobRotation = -max;
                }
                else
                {
                    mKnobRotation = -max;
                }
            }

            TriggerHaptic(manager);
        }

        PunManager.Instance.isBroadcasting = forPun;
        BridgeInput();
    }


    protected override void BridgeInput(bool forPun = false)
    {
        SendToPM();
        SendtoIOModule();
        if (PunManager.Instance.isBroadcasting) PunManager.Instance.SendPunEvent(name, pmValue.ToString());
        PunManager.Instance.isBroadcasting = true;
    }


    public override void UpdateXR(GameObject handObj, float clickPositionDelta = 0, float currentPos = 0)
    {
        UpdateParamVIVE(handObj, 0f, 0f, clickPositionDelta);
    }

    public override float GetRadialVal()
    {
        return (mKnobRotation + mKnobMaxRotation) / (2 * mKnobMaxRotation);
    }

    public override float GetValue()
    {
        var normalizeVal = (mKnobRotation + mKnobMaxRotation) / (2 * mKnobMaxRotation);

        return (int)(normalizeVal * 100);
    }

    private void Start()
    {
        // By defalt, all audio inputs and outputs are set to unity gain
        // UnityGain is 0db value. This is the 12 O'Clock position on
        // each rotatory knob
        if (zeroInit || name.Contains("_Mic") || transform.name.Contains("gain") || transform.name.Contains("CueGain") || transform.name.Contains("MSTParam_") || (transform.name.Contains("MSTparam_") && !transform.name.Contains("Button")))
        {
            // Rotate each knob into 12 O'Clock position
            mKnobRotation = 0;
            if (!mInvertRotationDirection)
                transform.Rotate(0.0f, -(6 * 22.83f), 0.0f, Space.Self);
            else
                transform.Rotate(-(6 * 22.83f), 0, 0.0f, Space.Self);
            mKnobRotation = -(6 * 22.83f);
            VASaudioBridge.BridgeInput(name + "_" + mKnobRotation.ToString());
        }
    }
}
