/// <summary>
/// AUCarPolice.cs
/// Police car.
/// </summary>
using UnityEngine;


public class AUCarPolice : MonoBehaviour
{
	[SerializeField] private GameObject _prefabExplosion;

	[SerializeField] private float _clearTime;

	public Transform target;
	
	private Transform _mTrans;
	
	private CarController _car;
	
	private bool _isDisable;
	
	
	/// <summary>
	/// Steering and throttle are worked out in Update and stored here so FixedUpdate can hand the
	/// latest values to the physics step.
	/// </summary>
	private float h, v;

	
	private GameObject _objSoundSiren;
	
	
	#region Internal Mechanism
	
	private void Awake ()
	{
		_mTrans = transform;
		_car = GetComponent<CarController>();
	}
	
	private void Start ()
	{
		_objSoundSiren = AUSoundManager.PlaySiren(_mTrans);
	}
	
	private void Update ()
	{
		if (_isDisable)
		{
			return;
		}
	
		Vector2 carSelf = _mTrans.position.To2D();
		Vector2 carTarget = target.position.To2D();
		Vector2 toTargetVector = carTarget - carSelf;
		
		Vector3 forwardVector = _mTrans.TransformDirection(Vector3.forward);
		Vector2 forwardVector2d = forwardVector.To2D();
		
		// Steering is proportional to the angle to the target, and 30 degrees or more gives full
		// lock; for example, 15 degrees gives 0.5 in magnitude, with the sign flipped from the
		// angle.
		float angle = KWFunction.Angle180(forwardVector2d, toTargetVector);
		h = Mathf.Clamp(-angle/30, -1, 1);
		
		float distance = Vector2.Distance(carSelf, carTarget);
		// Throttle grows with distance, so at 6 units it is 0.5 and at 12 or more it is full.
		v = Mathf.Clamp(distance/12, 0, 1);
	}
	
	private void FixedUpdate ()
	{
		if (_isDisable)
		{
			return;
		}
		
		_car.Move(h, v);
	}
	
	/// <summary>
	/// Unity still sends collision callbacks to a disabled script, so the flag, not enabled, is
	/// what stops a second Die.
	/// </summary>
	private void OnCollisionEnter (Collision col)
	{
		if (_isDisable)
		{
			return;
		}
	
		// Any contact except tagged map geometry or UI walls destroys the car, including contact
		// with the player or other police cars.
		if (!col.transform.CompareTag("Map") &&
		    !col.transform.CompareTag("UIWall"))
		{
			Die();
		}
	}
	
	private void Die ()
	{
		DisableSelf();
		
		Instantiate(_prefabExplosion, transform.position, Quaternion.identity);

		if (_objSoundSiren != null)
		{
			Destroy(_objSoundSiren);
		}
		
		// The car object outlives the explosion by _clearTime seconds before being removed.
		Destroy(gameObject, _clearTime);
	}
	
	private void DisableSelf ()
	{
		enabled = false;
		_isDisable = true;
	}
	
	#endregion
}
