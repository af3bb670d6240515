/*
 * On enable, tweens the local scale to the per-axis m_Scale, once or ping-ponging. On disable,
 * cancels all tweens on the object and restores the scale captured at enable.
 */
using UnityEngine.UI;
using HutongGames.PlayMaker;
using UnityEngine;

public class VScaleTween : MonoBehaviour {

	public		float	m_Time = 1.0f;
	public		LeanTweenType m_EaseType = LeanTweenType.linear;
	Vector3		OriScale;
	/// <summary>
	/// Each axis is set directly: (1, 0.5, 1) squashes only the height, and the default leaves a
	/// unit-scaled object unchanged.
	/// </summary>
	public		Vector3	m_Scale = Vector3.one;
	public		bool	Pingpong = true;
	public		bool	TimeStop = false;
	void OnEnable() {
		OriScale = transform.localScale;
		if( Pingpong ){
			if ( TimeStop == false ) {
				LeanTween.scale ( gameObject , m_Scale , m_Time ).setEase ( m_EaseType ).setLoopPingPong ();
			} else {
				LeanTween.scale ( gameObject , m_Scale , m_Time ).setEase ( m_EaseType ).setLoopPingPong ().setUseEstimatedTime ( true );
			}
		}else{
			if ( TimeStop == false ) {
				LeanTween.scale ( gameObject , m_Scale , m_Time ).setEase ( m_EaseType );
			} else {
				LeanTween.scale ( gameObject , m_Scale , m_Time ).setEase ( m_EaseType ).setUseEstimatedTime ( true );
			}
		}
	}

	void OnDisable () {
		LeanTween.cancel ( gameObject );
		transform.localScale = OriScale;
	}
}
