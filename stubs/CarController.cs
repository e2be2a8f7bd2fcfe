// Replacement for the vehicle script that the cars carry: no physics, the car turns about y and drives along
// its forward, and lays a skid mark at full lock.
using UnityEngine;

public class CarController : MonoBehaviour
{
	[SerializeField] private float topSpeed = 10f;
	[SerializeField] private float turnSpeed = 90f;
	[SerializeField] private GameObject skidTrailPrefab;

	private Transform skidTrail;

	/// <summary>Positive steering turns right, to a larger yaw; accel times the top speed is the speed.</summary>
	public void Move(float steering, float accel)
	{
		steering = Mathf.Clamp(steering, -1, 1);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + steering * turnSpeed * Time.deltaTime, 0);
		transform.position += transform.TransformDirection(Vector3.forward) * (accel * topSpeed * Time.deltaTime);

		bool fullLock = steering == 1 || steering == -1;
		if (fullLock && !skidTrail)
		{
			skidTrail = ((GameObject)Instantiate(skidTrailPrefab, transform.position, transform.rotation)).transform;
			skidTrail.parent = transform;
		}
		else if (!fullLock && skidTrail)
		{
			// Left behind: SkidTrail fades only marks without a parent.
			skidTrail.parent = null;
			skidTrail = null;
		}
	}
}
