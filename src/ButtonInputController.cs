/*
 * Drives a pressable button whose engaged state lives in the inherited pmValue as 0 or 1. Mouse,
 * VR-controller and XR input flip that state and move the button along world z by
 * mButtonMovementSpeed, inward on press and outward on release. Each change greys or whitens its
 * material. BridgeInput then forwards the value and, when PunManager's isBroadcasting flag is set,
 * sends it through PunManager as well.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ButtonInputController : IInputController
{
    [SerializeField]
    Material mButtonEngagedMaterial;

    
    /// <summary>
    /// Because the state is stored in pmValue, GetRadialVal returns 0 or 1.
    /// </summary>
    bool mButtonEngaged
    {
        get { return System.Convert.ToBoolean(pmValue); }
        set { pmValue = System.Convert.ToInt32(value); }
    }

    public bool engaged {
        get { return mButtonEngaged; }
        set { mButtonEngaged = value; }
    }
    [SerializeField]
    float mButtonMovementSpeed = 0.0001f;
    
    public ButtonInputController()
    {
        mType = InputType.Button;
    }

    public override void UpdateParamPC(GameObject manager, float clickPositionDelta)
    {
        if (!manager)
        {
            Debug.Log("Invalid Manager - Can't process button input");
            return;
        }
        // A zero delta means released and anything else means pressed; each branch acts only on a
        // state change, but BridgeInput runs on every call.
        if (clickPositionDelta * 0.1f == 0)
        {
            if (engaged == true)
            {
                transform.Translate(0, 0, mButtonMovementSpeed, Space.World);
                mButtonEngaged = false;
                GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            if (engaged == false)
            {
                transform.Translate(0, 0, -mButtonMovementSpeed, Space.World);
                mButtonEngaged = true;
                GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            }
        }
        BridgeInput();
    }

    public override void UpdateParamVIVE(GameObject manager, float clickPositionDelta, float currentPos, float addedNum, bool forPun = true)
    {

        // -1 marks "no change". addedNum 1 toggles the state and -1 only releases an engaged
        // button; any other value does nothing, and the move, send and haptics happen only on a
        // change.
        float zOffset = -1;
        if (addedNum == 1 && engaged == true)
        {
            zOffset = mButtonMovementSpeed;

            mButtonEngaged = false;
            GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        }
        else if (addedNum == 1 && engaged == false)
        {
            zOffset = -mButtonMovementSpeed;

            mButtonEngaged = true;
            GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        }
        if (addedNum == -1 && engaged == true)
        {
            zOffset = mButtonMovementSpeed;

            mButtonEngaged = false;
            GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);

        }

        if (zOffset != -1)
        {
            transform.Translate(0f, 0f, zOffset, Space.World);
            // Passing forPun false suppresses the broadcast for this one send, since BridgeInput
            // sets the flag back to true afterwards.
            PunManager.Instance.isBroadcasting = forPun;
            BridgeInput();
            zOffset = -1;
            TriggerHaptic(manager);
        }
    }

    protected override void BridgeInput(bool forPun = false)
    {
        SendToPM();
        SendtoIOModule();

        if (PunManager.Instance.isBroadcasting)
        {
            PunManager.Instance.SendPunEvent(name, System.Convert.ToInt32(mButtonEngaged).ToString());
        }
        PunManager.Instance.isBroadcasting = true; 
    }

    public override void UpdateXR( GameObject handObj, float clickPositionDelta, float currentPos)
    {
        // currentPos is passed as addedNum, so 1 toggles and -1 releases.
        UpdateParamVIVE(handObj, 0.0f, 0.0f, currentPos, true);
    }

    public override float GetRadialVal()
    {
        return pmValue;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Presses the button after waitTime * 0.1 seconds, swaps to the pressed material for names
    /// containing "MonitorSelect", and sends name + "_True" to VASaudioBridge.
    /// </summary>
    IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime*0.1f);
        engaged = true;
        GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
       
        

        if (this.name.Contains("MonitorSelect"))
        {
            this.GetComponent<Renderer>().material = GameObject.Find("Param_Manager").GetComponent<ParamManager>().MonitorSelectPressed;
        }
         this.transform.Translate(0, 0, -mButtonMovementSpeed, Space.World);
            string sendMsg = name + "_" + engaged.ToString();
            Debug.Log(sendMsg);
           VASaudioBridge.BridgeInput(sendMsg);
    }
}
