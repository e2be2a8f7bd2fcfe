/// <summary>
/// AUGameController.cs
/// Game logic controller.
/// </summary>
using System;
using UnityEngine;

using Random = UnityEngine.Random;


public class AUGameController : MonoBehaviour
{
	[SerializeField] private int _curLevel;
	
	[SerializeField] private Transform[] _policePoints;
	
	[SerializeField] private GameObject _prefabCarPolice;
	
	[SerializeField] private Transform _player;
	
	
	#region Public API

	public int curLevel
	{
		get { return _curLevel; }
	}
	
	/// <summary>
	/// Reloads whichever scene is currently loaded, which resets all of its state.
	/// </summary>
	public static void Restart ()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}

	public static void Exit ()
	{
		Application.LoadLevel("0Main");
	}

	private void Start ()
	{
		// The first car appears after 5 seconds and then one every 5 seconds; the method is found
		// by its name string, so renaming it silently stops spawning.
		InvokeRepeating("GeneratePoliceCar", 5f, 5f);
	}
	
	#endregion
	
	
	#region Internal Mechanism
	
	private void GeneratePoliceCar ()
	{
		// The integer Random.Range excludes its upper bound, so any spawn point can be picked.
		Transform point = _policePoints[Random.Range(0, _policePoints.Length)];
	
		GameObject car = (GameObject)Instantiate(_prefabCarPolice, point.position, point.rotation);
		car.GetComponent<AUCarPolice>().target = _player;
	}
	
	#endregion
}
