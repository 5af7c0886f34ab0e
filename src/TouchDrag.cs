/*
 * Pans the CameraController camera when the mouse or a touch drags on this object's collider. The
 * camera moves along this object's right and forward axes, scaled by scrollScale and scrollScale2.
 * Drags that start over UI or pass over it don't pan, and each axis stops at fixed bounds. canMove
 * is static, so every TouchDrag shares it.
 */
using UnityEngine;

using UnityEngine.EventSystems;


public class TouchDrag : MonoBehaviour
{
    public float prevMousePos,prevMousePos2,clickedX;
    public static bool canMove;
    public float scrollScale = 0.0011f, scrollScale2 = 0.0011f;

    int threshold = 100;
    
    void OnMouseDown()
    {

        // Records the press position; clickedX keeps the starting x only when the press isn't over
        // UI.
        if (!EventSystem.current.IsPointerOverGameObject())
        {

            prevMousePos = Input.mousePosition.x;
            prevMousePos2 = Input.mousePosition.y;
            clickedX = prevMousePos;
        }
        else
        {
            prevMousePos = Input.mousePosition.x;
            prevMousePos2 = Input.mousePosition.y;
            canMove = false;
        }


    }

    void OnMouseUp()
    {
        prevMousePos = 0;
        prevMousePos2 = 0;

        canMove = false;
    }

    void OnMouseDrag()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
                canMove = true;
           

        }
        else
        {
            prevMousePos = Input.mousePosition.x;   // over UI: no pan, but the drag is followed
            prevMousePos2 = Input.mousePosition.y;
            canMove = false;
           
        }

        if (canMove)
        {
            // Deltas are measured from the position at the last move: going from x 500 to 520
            // gives deltaX 20, a shift of 20 × 0.0011 = 0.022 along right.
            float deltaX = Input.mousePosition.x - prevMousePos;
            float deltaY = Input.mousePosition.y - prevMousePos2;

            // Each bound is checked before moving, and only in the direction heading away from it.
            // A single step can therefore pass a bound, yet the camera can still move back. x
            // stays roughly within -0.5 to 0.6 and z within -0.5 to -0.05. The bounds test world
            // position, while the movement follows this object's axes.
            if (CameraController.Instance.transform.position.x < 0.6f && deltaX > 0)
            {
                CameraController.Instance.transform.position += transform.right * deltaX * scrollScale;
            }
            if (CameraController.Instance.transform.position.x > -0.5f && deltaX < 0)
            {
                CameraController.Instance.transform.position += transform.right * deltaX * scrollScale;
            }
            if (CameraController.Instance.transform.position.z < -0.05f && deltaY > 0)
            {
                CameraController.Instance.transform.position += transform.forward * deltaY * scrollScale2;
            }
            if (CameraController.Instance.transform.position.z > -0.5f && deltaY < 0)
            {
                CameraController.Instance.transform.position += transform.forward * deltaY * scrollScale2;
            }
            prevMousePos = Input.mousePosition.x;
            prevMousePos2 = Input.mousePosition.y;

        }



    }

}
