/*
 * Two-state switch control that keeps its state in the inherited pmValue as 1 or 0. Start tilts
 * the child by -35, and each change turns it a further 70 on its local X axis. The PC and VR input
 * paths set the state, then pass it on with SendToPM, SendtoIOModule and a Pun event.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;

public class SwitchInputController : IInputController {

	public GameObject switchChild;



	public bool mButtonEngaged 
	{
		get
		{
			return Convert.ToBoolean(pmValue);
		}
		set
		{
			pmValue = Convert.ToInt32(value);
		}
	}

	public bool engaged
	{
		get
		{
			return mButtonEngaged;
		}

		set
		{
			mButtonEngaged = value;
		}
	}


	void Start ()
	{
		mType = IInputController.InputType.Switch;
		switchChild.transform.Rotate(-35, 0, 0, Space.Self);

	}


	// Used to rotate the switch for PC, different from UpdateParamVIVE in terms of the Server call.
	public override void UpdateParamPC(GameObject manager, float clickPositionDelta)
	{
		// Any nonzero delta engages and a zero delta disengages; the PM, IO module and Pun event
		// are sent on every call even if the state did not change.
		if (clickPositionDelta * 0.1f == 0) {
			if (engaged) {
				switchChild.transform.Rotate(-70, 0, 0, Space.Self);
				engaged = false;
			}
		} else {
			if (!engaged) {
				switchChild.transform.Rotate(70, 0, 0, Space.Self);
				engaged = true;
			}
		}

		SendToPM();
		SendtoIOModule();
		PunManager.Instance.SendPunEvent(this.name, Convert.ToInt32(engaged).ToString());
	}

	// Used to rotate the switch for VIVE
	public override void UpdateParamVIVE(GameObject manager, float clickPositionDelta, float currentPos, float addedNum, bool forPun = true)
	{
		float rotationVal = -1;

		// addedNum of 1 toggles, while -1 can only turn the switch off; rotationVal left at -1
		// means no change, so nothing is rotated or sent.
		if ((addedNum == 1 || addedNum == -1) && engaged) {

			engaged = false;
			rotationVal = -70;
		} else if (addedNum == 1 && !engaged) {
			engaged = true;
			rotationVal = 70;
		}



		if (rotationVal != -1) {
			switchChild.transform.Rotate(rotationVal, 0, 0, Space.Self);
			rotationVal = -1;
			SendToPM();
			SendtoIOModule();
			// forPun decides whether this one event is broadcast, and the flag is set back to true
			// afterwards.
			PunManager.Instance.isBroadcasting = forPun;
			if (PunManager.Instance.isBroadcasting) {
				PunManager.Instance.SendPunEvent (this.name, Convert.ToInt32(engaged).ToString());
			}
			PunManager.Instance.isBroadcasting = true;

		}
	}

	public override void UpdateXR(GameObject handObj, float clickPositionDelta, float currentPos)
	{
		// currentPos is passed as addedNum, so a position of 1 toggles the switch.
		UpdateParamVIVE(handObj, 0,0, currentPos, true);
	}

    public override float GetRadialVal()
    {
        return pmValue;
    }

    protected override void BridgeInput(bool forPun = false)
	{
		VASaudioBridge.BridgeInput(this.name + "_");
		SendToPM();
	}


}
