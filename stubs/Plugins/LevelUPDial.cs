// Stand-in for the LevelUP Dial asset's Rotator (turning a VR controller to turn a dial). Not that
// asset: the component sits on the controller, and Update2 measures how far the controller's own
// transform rolled about its forward axis since the last Update2.
using UnityEngine;

namespace LevelUP.Dial
{
    public class Rotator : MonoBehaviour
    {
        /// <summary>Degrees the controller rolled about its own forward (Z) axis between the last
        /// two Update2 calls (its Euler Z angle's change, -180..180); pointing elsewhere is no turn.</summary>
        public float ResRot;
        float lastRoll;
        bool started;

        public void Update2()
        {
            float roll = transform.eulerAngles.z;
            float turn = started ? (roll - lastRoll) % 360f : 0f;
            if (turn > 180f) turn -= 360f;
            if (turn < -180f) turn += 360f;
            ResRot = turn;
            lastRoll = roll;
            started = true;
        }
    }
}
