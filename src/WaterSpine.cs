/*
 * Plays one of two non-looping Spine animations on track 0 at random intervals, with the skeleton
 * tinted to 80% opacity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class WaterSpine : MonoBehaviour {

	public		SkeletonAnimation Base;

	// Use this for initialization
	void Start () {
		Base.skeleton.SetColor ( new Color ( 1f, 1f, 1f, 0.8f ) );
	
		StartCoroutine ( "SpinePlay" );
	}

	IEnumerator SpinePlay () {
		while ( true ) {
			// Each cycle waits 1 to 4 s, then picks A or B with equal odds, since the integer
			// range yields 0 to 9, and waits 1 s more.
			yield return new WaitForSeconds( Random.Range( 1.0f, 4.0f ) );

			if ( Random.Range( 0, 10 ) < 5 ) {
				AnimationA ();
				yield return new WaitForSeconds ( 1.0f );
			}else{
				AnimationB ();
				yield return new WaitForSeconds ( 1.0f );
			}
		}
	}

	public void AnimationA () {
		Base.state.TimeScale = 1f;
		Base.state.SetAnimation ( 0 , "ani01-2" , false);
	}

	public void AnimationB () {
		Base.state.TimeScale = 1f;
		Base.state.SetAnimation ( 0 , "ani01-3" , false);
	}
}
