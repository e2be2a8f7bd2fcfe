/// <summary>
/// AUCamera
/// Smoothly follow the target position.
/// </summary>
using UnityEngine;

public class AUCamera : MonoBehaviour
{
	[SerializeField] private Transform target;
	[SerializeField] private float distance = 15.0f;
	[SerializeField] private float height = 30f;
	[SerializeField] private float heightDamping = 2f;
	[SerializeField] private float rotationDamping = 3f;
	
	
	private void LateUpdate ()
	{
		if (!target)
		{
			return;
		}
		
		// Forces the target's yaw to 45 degrees every frame, so the camera angle stays fixed
		// whatever way the car turns.
		target.eulerAngles = new Vector3(0f, 45f, 0f);
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
	
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
	
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0f, currentRotationAngle, 0f);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Places the camera distance units behind the target along the damped yaw; the height is
		// overwritten just after.
		transform.position -= currentRotation * Vector3.forward * distance;
	
		// Set the height of the camera
		Vector3 temp = transform.position;
		temp.y = currentHeight;
		transform.position = temp;
	
		// Always look at the target
		transform.LookAt (target);
	}
}
