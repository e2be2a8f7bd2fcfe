/// <summary>
/// AUPlayer.cs
/// Control player car driving.
/// </summary>
using UnityEngine;


public class AUPlayer : MonoBehaviour
{
	[SerializeField] private GameObject _prefabExplosion;

	[SerializeField] private bool _isDisable;
	
	
	#region Internal Mechanism

	/// <summary>
	/// Collision callbacks still reach disabled scripts, so the flag stops repeated deaths after
	/// Die.
	/// </summary>
	private void OnCollisionEnter (Collision col)
	{
		if (_isDisable)
		{
			return;
		}

		// Only objects tagged Map are harmless, so touching a police car, a wall of another tag or
		// anything else ends the game.
		if (!col.transform.CompareTag("Map"))
		{
			Die();
		}
	}
	
	private void Die ()
	{
		// This disables every script on the car, including this one.
		MonoBehaviour[] mb = GetComponents<MonoBehaviour>();
		
		for (int i = 0, imax = mb.Length; i < imax; i++)
		{
			mb[i].enabled = false;
		}

		Instantiate(_prefabExplosion, transform.position, Quaternion.identity);

		AUSoundManager.PlayExplosion(transform);
		
		_isDisable = true;
		
		GameOver();
	}

	private void GameOver ()
	{
		UnitySingleton<AUUIOverPanel>.instance.Show();
	}
	
	#endregion
}
