/// <summary>
/// AUExplosion.cs
/// Explosion when car get hit or die.
/// </summary>
using UnityEngine;

public class AUExplosion : MonoBehaviour
{
	[SerializeField] private float _destroyTime;


	#region Internal Mechanism

	private void Start ()
	{
		// The explosion removes itself after _destroyTime seconds so effects never pile up.
		Destroy(gameObject, _destroyTime);
	}
	
	#endregion
}
