/*
 * On enable, plays the attached sound if effects are on and starts a local-position tween to
 * m_Pos. Inspector flags set its looping, delay and time base. On disable, every tween on the
 * object is cancelled and the start position is restored. The nested branches differ only in chain
 * calls: pingpong overrides bRepeat, a zero delay skips setDelay, and TimeStop switches the tween
 * to estimated time.
 */
using UnityEngine.UI;
using HutongGames.PlayMaker;
using UnityEngine;

public class MoveTween : MonoBehaviour {
	public		float	m_delay = 0.0f;
	public		bool	pingpong = false;
	public		Vector3	m_Pos = Vector3.zero;
	public		float	m_Time = 1f;
	public		LeanTweenType	m_EaseType = LeanTweenType.linear;
	/// <summary>
	/// Captured on each enable, so disabling always returns the object to its start and the next
	/// enable replays the same path.
	/// </summary>
	Vector3		OriPos;
	/// <summary>
	/// When true, tweens use estimated time, so they keep running while Time.timeScale is 0.
	/// </summary>
	public		bool	TimeStop = false;
	public		bool	bRepeat= false;



	void OnEnable() {
		if( GetComponent<AudioSource>() != null && MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF == false ){
			GetComponent<AudioSource>().Play();
		}
		

		OriPos = transform.localPosition;
		if ( !pingpong ){
			if ( bRepeat == true ) {
				if ( m_delay != 0.0f ) {
					if ( TimeStop == false ) {
						// setRepeat(-1) with clamp loops forever, jumping back to the start after
						// each pass instead of reversing.
						LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setDelay ( m_delay ).setRepeat (-1).setLoopClamp ();
					} else {
						LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setDelay ( m_delay ).setUseEstimatedTime ( true ).setRepeat (-1).setLoopClamp ();
					}
				}else{
					if ( TimeStop == false ) {
						LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setRepeat (-1).setLoopClamp ();
					}else{
						LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setUseEstimatedTime ( true ).setRepeat (-1).setLoopClamp ();
					}
				}
			} else {
				if ( m_delay != 0.0f ) {
					if ( TimeStop == false ) {
						LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setDelay (m_delay);
					} else {
						LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setDelay (m_delay).setUseEstimatedTime ( true );
					}
				}else {
					if ( TimeStop == false ) {
						LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType );
					} else {
						LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setUseEstimatedTime ( true );
					}
				}
			}
		}else {
			// Example: from (0,0,0) with m_Pos (0,50,0) and m_Time 1, the object rises for 1 s,
			// returns for 1 s, and repeats.
			if ( m_delay != 0.0f ) {
				if ( TimeStop == false ) {
					LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setDelay ( m_delay ).setLoopPingPong ();
				} else {
					LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setDelay ( m_delay ).setLoopPingPong ().setUseEstimatedTime ( true );
				}
			}else{
				if ( TimeStop == false ) {
					LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setLoopPingPong ();
				} else {
					LeanTween.moveLocal ( gameObject , m_Pos , m_Time ).setEase ( m_EaseType ).setLoopPingPong ().setUseEstimatedTime ( true );
				}
			}
		}
	}

	void OnDisable () {
		LeanTween.cancel ( gameObject );
		transform.localPosition = OriPos;
	}
}
