/*
 * Orbits this object around a point in front of it while the left mouse button is dragged, with
 * scroll-wheel zoom and a pitch clamp. Drag input adds to angular velocities that decay each
 * frame, so motion eases out after release. Each LateUpdate starts from the camera's current
 * angles, so rotation set elsewhere is kept and built on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[AddComponentMenu("Camera-Control/Mouse drag Orbit with zoom")]
public class ClickRotateOrbit : MonoBehaviour
{
	public Camera cam;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;

	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	public float distanceMin = .5f;
	public float distanceMax = 15f;
	public float smoothTime = 2f;

	private float rotationYAxis = 0.0f;
	private float rotationXAxis = 0.0f;

	private float velocityX = 0.0f;
	private float velocityY = 0.0f;

	void Start()
	{
		Vector3 angles = cam.transform.eulerAngles;
		rotationYAxis = angles.y;
		rotationXAxis = angles.x;

		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}

	void LateUpdate()
	{
		if (cam)
		{
			if (Input.GetMouseButton(0))
			{
				// Yaw velocity is scaled by distance, e.g. doubling the distance doubles the yaw
				// added by the same drag.
				velocityX += xSpeed * Input.GetAxis("Mouse X") * distance * 0.02f;
				velocityY += ySpeed * Input.GetAxis("Mouse Y") * 0.02f;
			}
			// Orbit from where the camera is now about the point distance ahead of it.
			Vector3 angles = cam.transform.eulerAngles;
			rotationYAxis = angles.y + velocityX;
			// Euler pitch in 0..360 is mapped to -180..180 before clamping, e.g. 350 becomes -10
			// and stays inside -20..80 instead of clamping to 80.
			rotationXAxis = (angles.x > 180 ? angles.x - 360 : angles.x) - velocityY;
			// The pivot uses the distance before the scroll update, so with no input the new
			// position equals the old one.
			Vector3 pivot = transform.position + transform.rotation * new Vector3(0, 0, distance);

			rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);


			Quaternion fromRotation = Quaternion.Euler(cam.transform.rotation.eulerAngles.x, cam.transform.rotation.eulerAngles.y, 0);
			Quaternion toRotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);


			// A scroll reading of 0.1 shortens distance by 0.5, kept within
			// distanceMin..distanceMax.
			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

			Vector3 trueOffset = new Vector3(0, 0, -distance);

			Vector3 position = toRotation * (trueOffset) + pivot;

			transform.rotation = toRotation;
			transform.position = position;

			velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime * smoothTime);
			velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime * smoothTime);
		}

	}

	/// <summary>
	/// Wraps once by 360 outside ±360, then clamps, e.g. 370 becomes 10.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}


}
