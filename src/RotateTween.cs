/*
 * On enable, tweens the Z rotation to m_Rotate degrees, once or ping-ponging. On disable, cancels
 * the object's tweens and restores the rotation captured at enable.
 */
using UnityEngine.UI;
using HutongGames.PlayMaker;
using UnityEngine;

public class RotateTween : MonoBehaviour {
	public		float	m_Rotate = 0.0f;
	public		float	m_Time = 1.0f;
	public		LeanTweenType m_EaseType = LeanTweenType.linear;
	Quaternion		OriRotate;
	public		bool	Pingpong = true;
	public		bool	TimeStop = false;
	void OnEnable() {

		OriRotate = transform.localRotation;
		if ( Pingpong == false ) {
			if ( TimeStop == false ) {
				LeanTween.rotateZ ( gameObject , m_Rotate , m_Time ).setEase ( m_EaseType );
			} else {
				LeanTween.rotateZ ( gameObject , m_Rotate , m_Time ).setEase ( m_EaseType ).setUseEstimatedTime ( true );
			}
		}else {
			if ( TimeStop == false ) {
				// Pingpong defaults to true, so a newly added component swings back and forth
				// forever unless the flag is cleared.
				LeanTween.rotateZ ( gameObject , m_Rotate , m_Time ).setEase ( m_EaseType ).setLoopPingPong ();
			} else {
				LeanTween.rotateZ ( gameObject , m_Rotate , m_Time ).setEase ( m_EaseType ).setLoopPingPong ().setUseEstimatedTime ( true );
			}
		}
	}

	void OnDisable () {
		LeanTween.cancel ( gameObject );
		transform.localRotation = OriRotate;
	}

}
