/*
 * Flashes an ice sprite at random intervals. Each cycle waits, plays the animation from frame 0
 * and shows the renderer, then resets to frame 0 and hides the renderer.
 */
using System.Collections;
using UnityEngine;

public class IceAnimScript : MonoBehaviour
{

	tk2dSpriteAnimator Ice;

	// Use this for initialization
	void Start()
	{
		Ice = GetComponent<tk2dSpriteAnimator>();

		StartCoroutine("IceAnimPlay");
	}

	IEnumerator IceAnimPlay()
	{
		while (gameObject.activeSelf)
		{
			// Each cycle lasts 1.6 to 3.6 s: a random pause of 1 to 3 s, 0.1 s of playback, then
			// 0.5 s held on frame 0.
			yield return new WaitForSeconds(Random.Range(1.0f, 3.0f));
			Ice.PlayFromFrame(0);
			Ice.GetComponent<Renderer>().enabled = true;
			yield return new WaitForSeconds(0.1f);
			Ice.SetFrame(0);
			yield return new WaitForSeconds(0.5f);
			Ice.GetComponent<Renderer>().enabled = false;
		}
	}

}
