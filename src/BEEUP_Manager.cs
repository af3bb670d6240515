/*
 * Copies the move count from GameManager1 once at Start and bobs the object down and back by 0.1
 * units. A coroutine flips isRightShow at random 2–5 second intervals until the component is
 * disabled. Damage only raises isDamage, and nothing here clears it.
 */
using UnityEngine;
using Candlelight.TripleMatch;

public class BEEUP_Manager : MonoBehaviour
{
	private Vector3 _bodyscale = new Vector3();
	private Vector3 _eyescale = new Vector3();

	/// <summary>
	/// 무빙 수
	/// </summary>
	public int iMoveCount = 0;

	/// <summary>
	/// 데미지지
	/// </summary>
	public bool isDamage = false;

	/// <summary>
	/// 비프의 블럭 수
	/// </summary>
	public int _bpDurability = 0;

	bool isRightShow = false;

	void Start()
	{
		iMoveCount = MonoSingleton<GameManager1>.inst.m_moveCheck.MoveCount;

        // The tween loops every 0.1 seconds on estimated real time, while the coroutine's
        // WaitForSeconds follows scaled time.
        LeanTween.moveLocalY(gameObject, transform.localPosition.y - 0.1f, 0.1f).setLoopPingPong().setEase(LeanTweenType.easeInOutBounce).setUseEstimatedTime(true);

		StartCoroutine("BeeShowDirect");
	}

	/// <summary>
	/// 비프가 맞음
	/// </summary>
	public void Damage()
	{
		isDamage = true;
	}

	private void OnDisable()
	{
		// Start runs only once, so after a disable and re-enable the flipping does not resume.
		StopCoroutine("BeeShowDirect");
	}

	private System.Collections.IEnumerator BeeShowDirect()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(2f, 5f));
			if (isRightShow == false)
			{
				isRightShow = true;
			}
			else
			{
				isRightShow = false;
			}
		}
	}
}
