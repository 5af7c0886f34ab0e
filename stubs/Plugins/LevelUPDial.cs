// Stand-in for the LevelUP Dial asset's Rotator (turning a VR controller to turn a dial). Not that
// asset: the component sits on the controller, and Update2 measures how far the controller's own
// transform turned about its forward axis since the last Update2.
using UnityEngine;

namespace LevelUP.Dial
{
    public class Rotator : MonoBehaviour
    {
        /// <summary>Degrees the controller rolled about its own forward (Z) axis between the last
        /// two Update2 calls; positive follows Quaternion's positive rotation about Z.</summary>
        public float ResRot;
        Quaternion last;
        bool started;

        public void Update2()
        {
            Quaternion now = transform.rotation;
            if (!started) { started = true; last = now; ResRot = 0; return; }
            // The turn in the controller's own frame; its twist about local Z is the dial's turn.
            Quaternion d = Quaternion.Inverse(last) * now;
            float deg = 2f * (float)System.Math.Atan2(d.z, d.w) * Mathf.Rad2Deg;
            if (deg > 180f) deg -= 360f;
            if (deg < -180f) deg += 360f;
            ResRot = deg;
            last = now;
        }
    }
}
