/*
 * While enabled, shows the object, plays one of two eye clips at random, hides it, and waits one
 * second before the next cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DDungEye : MonoBehaviour
{
	tk2dSpriteAnimator	EyeAnim;
	bool	isLoop;

	void OnEnable()
	{
		isLoop = true;
		EyeAnim = this.gameObject.GetComponent<tk2dSpriteAnimator>();
		StartCoroutine( "Point" );
	}

	IEnumerator Point()
	{
		while( isLoop )
		{
			// Range with integer bounds excludes the maximum, so rand is 0 or 1 and each clip
			// plays about half the time.
			int rand = UnityEngine.Random.Range( 0 , 2 );
			GetComponent<Renderer>().enabled =true;

			if( rand == 0 )
			{
				EyeAnim.Play( "Enormal0");
				yield return new WaitForSeconds( 0.5f );
				GetComponent<Renderer>().enabled = false;
			}
			else if( rand == 1 )
			{
				EyeAnim.Play( "Enormal1" );
				yield return new WaitForSeconds( 1.0f );
				GetComponent<Renderer>().enabled = false;
			}

			yield return new WaitForSeconds( 1.0f );
		}
	}


	void OnDisable()
	{
		isLoop = false;
		StopCoroutine( "Point" );
	}
}
