/*
 * Loops a pulse on a tk2d sprite: after _delay it resets the scale, tweens it up to 1.2 with a
 * slight turn, fades alpha in over about one second and out over about four. OnEnable stops the
 * coroutine by name before starting it, so only one loop runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SpriteFadeAnim : MonoBehaviour
{
	tk2dSprite MainSprite;

	public float _delay;

	void Awake ()
	{
		MainSprite = GetComponent<tk2dSprite>();
	}
	void OnEnable()
	{
		if(MainSprite == null)
		{
			MainSprite = GetComponent<tk2dSprite>();
		}
		StopCoroutine ("HideAnimation");
		StartCoroutine ("HideAnimation");
	}	
	IEnumerator HideAnimation()
	{
		yield return new WaitForSeconds(_delay);
		while(true)
		{
			transform.localScale = Vector3.one;
			LeanTween.scale(MainSprite.gameObject,Vector3.one*1.2f,3f).setUseEstimatedTime(true);
			LeanTween.rotateAroundLocal(gameObject, Vector3.back, Random.Range(4f,7f), 3f).setUseEstimatedTime(true);
			for(int i =0; i<10; i++)
			{
				MainSprite.color = new Color(1f, 1f, 1f, i/(float)10);
				yield return new WaitForSeconds(0.1f);
			}
			for(int i =0; i<20; i++)
			{
				// Dividing by 19 makes the last of the 20 steps reach alpha exactly 0.
				MainSprite.color = new Color(1f, 1f, 1f, 1f-(i/(float)19));
				yield return new WaitForSeconds(0.2f);
			}
		}
	}
}
