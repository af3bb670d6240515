using UnityEngine;

/// <summary>
/// Shows which way the pieces fall: GameManager1's gravity arrow (when the scene shows one) bobs while
/// the level plays, and stops when the level ends.
/// </summary>
public class BoardLayout : MonoBehaviour
{
	Vector3 arrowHome;
	bool bobbing;

	internal void StartGravityAnimation()
	{
		Transform arrow = Arrow();
		if (arrow == null || bobbing) return;
		bobbing = true;
		arrowHome = arrow.localPosition;
		LeanTween.moveLocalY(arrow.gameObject, arrowHome.y - 0.3f, 0.5f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
	}

	public void StopGravityAnimation()
	{
		Transform arrow = Arrow();
		if (arrow == null || !bobbing) return;
		bobbing = false;
		LeanTween.cancel(arrow.gameObject);
		arrow.localPosition = arrowHome;
	}

	Transform Arrow()
	{
		GameManager1 g = MonoSingleton<GameManager1>.inst_noneCreate;
		return g != null ? g.GravityArrow : null;
	}
}
