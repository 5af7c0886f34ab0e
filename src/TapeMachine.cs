/*
 * Spins two reel transforms about their local Y axis at playWheelSpeed degrees per second; on an
 * object named Full_Studio the reels pause while the left mouse button is held.
 */
using UnityEngine;

public class TapeMachine : MonoBehaviour
{
    public Transform wheel1;
    public Transform wheel2;
    public float playWheelSpeed;
    public bool isStudio;

    void OnEnable() {
        // Checked on each enable, and isStudio is never set back to false.
        if (gameObject.name == "Full_Studio") {
            isStudio = true;
        }
    }

    void Update() {
        if (!isStudio) {
            wheel1.Rotate(0, playWheelSpeed * Time.deltaTime, 0);
            wheel2.Rotate(0, playWheelSpeed * Time.deltaTime, 0);
        }
        else if (!Input.GetMouseButton(0)) {
            wheel1.Rotate(0, playWheelSpeed * Time.deltaTime, 0);
            wheel2.Rotate(0, playWheelSpeed * Time.deltaTime, 0);
        }
    }
}
