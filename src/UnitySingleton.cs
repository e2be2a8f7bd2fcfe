/// <summary>
/// UnitySingleton.cs
/// The live T of the scene, found when first asked and found again once the old one is destroyed.
/// </summary>
using UnityEngine;

public class UnitySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	
	
	#region Public API
	
	public static T instance
	{
		get
		{
			// A scene load destroys the old one, which then counts as null.
			if (!_instance)
			{
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}
	
	#endregion
}
