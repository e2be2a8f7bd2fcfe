/// <summary>
/// AUSoundManager.cs
/// Music, siren and explosion sounds; kept across scenes on the start object.
/// </summary>
using UnityEngine;

public class AUSoundManager : MonoSingleton<AUSoundManager>
{
	[SerializeField] private AudioSource _music;
	[SerializeField] private AudioClip[] _clipMain;
	[SerializeField] private AudioClip[] _clipLevel;
	[SerializeField] private AudioClip _clipSiren;
	[SerializeField] private AudioClip _clipExplosion;
	
	
	#region Public API
	
	public static void PlayMain (int i)
	{
		instance.PlayMusic(instance._clipMain[i]);
	}
	
	public static void PlayLevel (int i)
	{
		instance.PlayMusic(instance._clipLevel[i]);
	}
	
	/// <summary>
	/// The siren plays on a new child of the car, so that destroying it stops the siren.
	/// </summary>
	public static GameObject PlaySiren (Transform car)
	{
		GameObject obj = new GameObject("Siren");
		obj.transform.parent = car;
		obj.transform.localPosition = Vector3.zero;
		
		AudioSource source = obj.AddComponent<AudioSource>();
		source.clip = instance._clipSiren;
		source.loop = true;
		source.Play();
		
		return obj;
	}
	
	public static void PlayExplosion (Transform place)
	{
		AudioSource.PlayClipAtPoint(instance._clipExplosion, place.position);
	}
	
	/// <summary>
	/// Turns all sound off, or on again.
	/// </summary>
	public static void ChangeState ()
	{
		AudioListener.volume = AudioListener.volume > 0 ? 0f : 1f;
	}
	
	#endregion
	
	
	#region Internal Mechanism
	
	private void PlayMusic (AudioClip clip)
	{
		_music.clip = clip;
		_music.loop = true;
		_music.Play();
	}
	
	#endregion
}
