/*
 * Plays the skeleton's "animation" once when AnimationA or AnimationB is called. After 0.7 seconds
 * OriginAnim restarts it as a loop, setting it again every 1 to 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class SpineAnimData : MonoBehaviour 
{
	public Spine.Unity.SkeletonAnimation Base;

	void Start()
	{
		Base.state.TimeScale = 1.0f;
		StartCoroutine( "OriginAnim" );
	}

	public void AnimationA()
	{
		// Stopping the coroutine by name first keeps only one OriginAnim running.
		StopCoroutine( "OriginAnim" );

		Base.state.SetAnimation( 0, "animation", false );
		StartCoroutine( "OriginAnim" );
	}	

	public void AnimationB()
	{
		StopCoroutine( "OriginAnim" );

		Base.state.SetAnimation( 0, "animation", false );
		StartCoroutine( "OriginAnim" );
	}

	IEnumerator OriginAnim()
	{
		yield return new WaitForSeconds( 0.7f );

		Base.state.TimeScale = 1.0f;
		
		while(true)
		{
			Base.state.SetAnimation( 0, "animation", true );
			yield return new WaitForSeconds( Random.Range( 1.0f, 3.0f ));
		}
	}
}
