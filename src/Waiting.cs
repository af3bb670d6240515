/*
 * Drives a loading indicator that persists across scenes. Enable shows the root, resets the dots
 * and starts a coroutine that pops each dot in turn. Update reveals the dot images only after 0.3
 * s, so short waits show nothing. Disable hides everything and stops the coroutine. Awake must run
 * first, because it finds the child objects that every other method uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Waiting : MonoSingleton<Waiting> 
{
	// public -
	#region -

	#endregion
	// protected -
	#region -

	protected int					iIndex_;
	/// <summary>
	/// Seconds since Enable while the indicator is active; compared with 0.3 to decide when the
	/// images appear.
	/// </summary>
	protected float					_tick;
	protected GameObject			cMainObject_;
	protected GameObject			cImages_;
	protected DateTime				cStartTime_			= System.DateTime.Now;
	protected List<GameObject>		cDotList_			= new List<GameObject>();

	#endregion
	// unity event -
	#region -

	void Awake()
	{
		DontDestroyOnLoad( gameObject );
		GalsafenUtils.Utils.AddKeepList( gameObject );

		cMainObject_					= transform.Find( "MainObject" ).gameObject;
		cImages_						= cMainObject_.transform.Find( "Images" ).gameObject;
		cImages_.SetActive( false );

		GameObject	dotsGO	= cImages_.transform.Find( "Dots" ).gameObject;
		foreach( Transform eachObject in dotsGO.transform )
		{
			cDotList_.Add( eachObject.gameObject );
		}

		cMainObject_.SetActive( false );

		return;
	}

	void Update()
	{
		if ( IsActive ())
		{
			_tick				+= Time.deltaTime;
			if ( _tick >= .30f && !cImages_.activeSelf )
			{
				cImages_.SetActive ( true );
			}
		}
	}

	IEnumerator Wait()
	{
		while ( true )
		{
			// Each step grows the current dot to 1.2 over 0.1 s, then shrinks it to zero over 0.6
			// s while moving on to the next dot, wrapping to the first after the last.
			LTDescr cScaleUp				= LeanTween.scale(cDotList_[ iIndex_ ], new Vector3(1.2f, 1.2f, 1.0f), 0.10f);
			cScaleUp.setEase ( LeanTweenType.easeOutQuart );
			cScaleUp.setUseEstimatedTime ( true );
			yield return new WaitForSeconds( 0.10f );

			LTDescr cScaleDown				= LeanTween.scale(cDotList_[ iIndex_++ ], Vector3.zero, 0.6f);
			cScaleDown.setEase ( LeanTweenType.easeInQuart );
			cScaleDown.setUseEstimatedTime ( true );
			if ( iIndex_ >= cDotList_.Count )
			{
				iIndex_							= 0;
			}
		}
	}


	#endregion
	// public function -
	#region -

	public bool IsActive ( )
	{
		return cMainObject_.activeSelf ;
	} // end func

	public void Enable()
	{
		cMainObject_.SetActive( true );
		cImages_.SetActive( false );
		iIndex_						= 0;
		_tick						= 0;
		foreach( GameObject eachGameObject in cDotList_ )
		{
			// Dots start at zero scale, so none is visible until the coroutine grows it.
			eachGameObject.transform.localScale	= Vector3.zero;
		}

		cStartTime_					= System.DateTime.Now;
		StartCoroutine( "Wait" );
		return;
	}

	public void Disable()
	{
		cMainObject_.SetActive( false );
		cImages_.SetActive( false );
		GalsafenDebug.Log ( "Stop Indicator" );
		StopCoroutine( "Wait" );
		return;
	}

	#endregion
}
