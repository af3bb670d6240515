/*
 * On enable, scales the object uniformly to m_Scale, once or ping-ponging. On disable, restores
 * the scale captured at enable.
 */
using UnityEngine.UI;
using HutongGames.PlayMaker;
using UnityEngine;

public class ScaleTween : MonoBehaviour {
	public		float	m_Scale = 1.0f;
	public		float	m_Time = 1.0f;
	public		LeanTweenType m_EaseType = LeanTweenType.linear;
	Vector3		OriScale;
	public		bool	Pingpong = true;
	/// <summary>
	/// Switches the tween to estimated time, so it keeps running while Time.timeScale is 0.
	/// </summary>
	public		bool	TimeStop = false;
	void OnEnable() {
		OriScale = transform.localScale;
		if( Pingpong ){
			if ( TimeStop == false ) {
				// All three axes, z included, take m_Scale; 1.2 gives (1.2, 1.2, 1.2) regardless
				// of the original per-axis scale.
				LeanTween.scale ( gameObject , Vector3.one * m_Scale , m_Time ).setEase ( m_EaseType ).setLoopPingPong ();
			} else {
				LeanTween.scale ( gameObject , Vector3.one * m_Scale , m_Time ).setEase ( m_EaseType ).setLoopPingPong ().setUseEstimatedTime ( true );
			}
		}else{
			if ( TimeStop == false ) {
				LeanTween.scale ( gameObject , Vector3.one * m_Scale , m_Time ).setEase ( m_EaseType );
			} else {
				LeanTween.scale ( gameObject , Vector3.one * m_Scale , m_Time ).setEase ( m_EaseType ).setUseEstimatedTime ( true );
			}
		}
	}

	void OnDisable () {
		LeanTween.cancel ( gameObject );
		transform.localScale = OriScale;
	}
}
