/*
 * While this object is enabled, plays every animator in OEYE together after each random pause of 1
 * to 4 s.
 */
using System.Collections;
using UnityEngine;

public class OEyePlay : MonoBehaviour {

	public tk2dSpriteAnimator[] OEYE;

	private void OnEnable()
	{
		StartCoroutine("OeyePlaying");
	}
	private void OnDisable()
	{
		StopCoroutine("OeyePlaying");
	}
	private IEnumerator OeyePlaying()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(1f, 4f));
			for(int i = 0; i < OEYE.Length; i++)
			{
				OEYE[i].Play();
			}
		}
	}

}
