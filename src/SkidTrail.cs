/*
 * Skid marks stay while they have a parent: once a second the coroutine checks, and after the mark
 * is detached it waits persistTime, fades its material alpha to zero over fadeDuration, and then
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class SkidTrail : MonoBehaviour
{
	[SerializeField] private float persistTime;
	[SerializeField] private float fadeDuration;

	private float startAlpha;


	private IEnumerator Start()
	{
		for (;;)
		{
			yield return new WaitForSeconds(1);
		
			if (transform.parent == null)
			{
				// get the current mark's renderer:
				Color startCol = renderer.material.color;

				// define our lifetime variables:
				yield return new WaitForSeconds(persistTime);
				float t = Time.time;

				// fade over time:
				while (Time.time < t + fadeDuration)
				{
					// i runs from 0 to 1 across the fade, so with fadeDuration 2, one second in
					// gives i 0.5 and the colour's alpha is halved.
					float i = Mathf.InverseLerp(t, t + fadeDuration, Time.time);
					renderer.material.color = startCol*new Color(1f, 1f, 1f, 1 - i);

					yield return null;

				}

				// delete object:
				Destroy(gameObject);
			}
		}
	}
}
