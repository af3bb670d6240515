/*
 * While enabled, the item pulses in scale and drifts toward a fixed point chosen by the direction
 * set in the inspector.
 */
using UnityEngine;

public class ItemTween : MonoBehaviour {

	/// <summary>
	/// Exactly one of the eight branches below matches; diagonals start two separate axis tweens of
	/// equal length, so both axes arrive together.
	/// </summary>
	public enum Direct {up,down,left,right,upleft,upright,downleft,downright};
	public Direct	direct;

	void OnEnable() {
		// Ping-pongs the scale between the current scale and 1.5 once per second, indefinitely,
		// whatever the direction.
		LeanTween.scale ( gameObject , Vector3.one * 1.5f , 1.0f ).setLoopPingPong();
		if( direct == Direct.up ){
			// moveX and moveY target absolute coordinates, not offsets; left and right use 40
			// while the diagonals use 50.
			LeanTween.moveY ( gameObject , 50.0f , 2.5f ).setEase ( LeanTweenType.linear );
		}
		if( direct == Direct.down ){
			LeanTween.moveY ( gameObject , -50.0f , 2.5f ).setEase ( LeanTweenType.linear );
		}
		if( direct == Direct.left ){
			LeanTween.moveX ( gameObject , -40.0f , 2.5f ).setEase ( LeanTweenType.linear );
		}
		if( direct == Direct.right ){
			LeanTween.moveX ( gameObject , 40.0f , 2.5f ).setEase ( LeanTweenType.linear );
		}
		if( direct == Direct.upleft ){
			LeanTween.moveY ( gameObject , 50.0f , 2.5f ).setEase ( LeanTweenType.linear );
			LeanTween.moveX ( gameObject , -50.0f , 2.5f ).setEase ( LeanTweenType.linear );
		}
		if( direct == Direct.upright ){
			LeanTween.moveY ( gameObject , 50.0f , 2.5f ).setEase ( LeanTweenType.linear );
			LeanTween.moveX ( gameObject , 50.0f , 2.5f ).setEase ( LeanTweenType.linear );
		}
		if( direct == Direct.downleft ){
			LeanTween.moveY ( gameObject , -50.0f , 2.5f ).setEase ( LeanTweenType.linear );
			LeanTween.moveX ( gameObject , -50.0f , 2.5f ).setEase ( LeanTweenType.linear );
		}
		if( direct == Direct.downright ){
			LeanTween.moveY ( gameObject , -50.0f , 2.5f ).setEase ( LeanTweenType.linear );
			LeanTween.moveX ( gameObject , 50.0f , 2.5f ).setEase ( LeanTweenType.linear );
		}
	}
}
