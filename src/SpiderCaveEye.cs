/*
 * Places the sibling GaugeColor transform according to board width, then plays a randomly chosen
 * eye animation on this sprite every 1 to 3 s.
 */
using System.Collections;
using UnityEngine;

public class SpiderCaveEye : MonoBehaviour
{

	tk2dSpriteAnimator SpiderEye;
	Transform SpiderGaugeColor;
	// Use this for initialization
	void Start()
	{
		// The parent must have a child named GaugeColor.
		SpiderGaugeColor = transform.parent.Find("GaugeColor");

		if (MonoSingleton<GameManager1>.inst.gm.boardWidth <= 8)
		{
			SpiderGaugeColor.localPosition = SpiderGaugeColor.localPosition.sY(-1.2f);
		}

		else
		{
			SpiderGaugeColor.localPosition = SpiderGaugeColor.localPosition.sY(-1.07f);
		}


		SpiderEye = GetComponent<tk2dSpriteAnimator>();

		StartCoroutine("EyeAnim");

	}

	IEnumerator EyeAnim()
	{
		
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
			// The integer Random.Range excludes its upper bound, so the clip is always Eye0 or
			// Eye1.
			SpiderEye.Play("Eye" + Random.Range(0, 2));
		}
	}
}
