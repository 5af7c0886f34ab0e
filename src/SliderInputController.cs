using UnityEngine;

/// <summary>
///     Class implementation of slider input controllers. The purpose of this class
///     is to verify that the physical translation of the slider does not exceed its max range (i.e. 100).
///     Translation of the gameobject is also verified to be within max translation value. Actual translation occurs in
///     z direction
///     After validated, the value is stored in index (param value) to be used by other game objects.
/// </summary>
public class SliderInputController : IInputController
{
    private const float mSliderRange = 100f;

    public float mSliderPosition
    {
        get => pmValue;
        set => pmValue = value;
    }

    public SliderInputController()
    {
        mType = InputType.Slider;
    }

    public override void UpdateParamPC(GameObject manager, float clickPositionDelta)
    {
        if (!manager)
        {
            Debug.Log("Invalid Manager - Can't process slider input");
            return;
        }

        // distance is z position of parameter
        var mouseDeltaNormalized = clickPositionDelta * 200;

        // Store the absolute value in order to accurately represent both positive and negative clicks for
        // logic validation on which direction the slider needs to take
        for (var i = 0; i < Mathf.Abs(mouseDeltaNormalized); i++)
        {
            if (mouseDeltaNormalized > 0 && mSliderPosition < mSliderRange)
            {
                mSliderPosition += 2f;
                transform.Translate(0.0f, 0.0f, -0.002f, Space.Self);
                if (mSliderPosition > mSliderRange)
                    mSliderPosition = mSliderRange;
            }
            else if (mouseDeltaNormalized < 0 && mSliderPosition > 0f)
            {
                mSliderPosition -= 2f;
                transform.Translate(0.0f, 0.0f, 0.002f, Space.Self);
                if (mSliderPosition < 0)
                    mSliderPosition = 0;
            }
        }

        BridgeInput();
    }

    public override void UpdateParamVIVE(GameObject manager, float clickPositionDelta, float currentPos, float addedNum,
        bool forPun = true)
    {
        if (addedNum > 0)
            for (var i = 0; i < addedNum; i++)
            {
                if (mSliderPosition < mSliderRange)
                {
                    transform.Translate(0.0f, 0.0f, -0.002f, Space.Self);
                    mSliderPosition += 2f;
                }
                else
                {
                    mSliderPosition = mSliderRange;
                }

                TriggerHaptic(manager);
            }
        else if (addedNum < 0)
            for (var i = 0; i > addedNum; i--)
            {
                if (mSliderPosition > 0f)
                {
                    transform.Translate(0.0f, 0.0f, 0.002f, Space.Self);
                    mSliderPosition -= 2f;
                }
                else
                {
                    mSliderPosition = 0f;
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
        var diff = transform.position.z - handObj.transform.position.z;
        UpdateParamVIVE(handObj, 0f, 0f, diff * 50);
    }

    public override float GetRadialVal()
    {
        return pmValue / mSliderRange;
    }
}
