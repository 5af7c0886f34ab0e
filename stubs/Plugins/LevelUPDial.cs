// Stand-in for the LevelUP Dial asset's Rotator (turning a VR controller to turn a dial). Not that
// asset: the component sits on the controller; from GrabbedBy to GrabEnd, Update2 measures how far
// the controller's own transform rolled about its forward axis since the last Update2.
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

namespace LevelUP.Dial
{
    public class Rotator : MonoBehaviour
    {
        /// <summary>Degrees the controller rolled about its own forward (Z) axis between the last
        /// two Update2 calls while grabbing (its Euler Z angle's change, -180..180); 0 otherwise.</summary>
        public float ResRot;
        float lastRoll;
        bool grabbing;

        /// <summary>A select began: turns count from here.</summary>
        public void GrabbedBy(SelectEnterEventArgs args)
        {
            grabbing = true;
            lastRoll = transform.eulerAngles.z;
        }

        /// <summary>The select ended: no more turns.</summary>
        public void GrabEnd(SelectExitEventArgs args)
        {
            grabbing = false;
            ResRot = 0;
        }

        public void Update2()
        {
            if (!grabbing) { ResRot = 0; return; }
            float roll = transform.eulerAngles.z;
            float turn = (roll - lastRoll) % 360f;
            if (turn > 180f) turn -= 360f;
            if (turn < -180f) turn += 360f;
            ResRot = turn;
            lastRoll = roll;
        }
    }
}
