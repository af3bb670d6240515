/*
 * Blinks this object's Renderer from a coroutine that starts on enable and stops on disable. In
 * fast mode it toggles visibility every 0.1–0.4 seconds. Otherwise it shows the renderer for
 * 0.1–0.2 seconds, then hides it for 1–3 seconds.
 */
using UnityEngine;

public class Feng_EyeTwinkle : MonoBehaviour
{
	bool isLoop = false;

    public bool fast = false;

	void OnEnable()
	{
		isLoop = true;
		StartCoroutine("Point");
	}

	private System.Collections.IEnumerator Point()
	{
        // fast is read once per run, so a change takes effect only after the next enable.
        if (fast)
        {
            while (isLoop)
            {
                GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
                float Rtime = Random.Range(0.1f, 0.4f);
                yield return new WaitForSeconds(Rtime);
            }
        }
        else
        {
            while (isLoop)
            {
                GetComponent<Renderer>().enabled = true;
                float showTime = Random.Range(0.1f, 0.2f);
                yield return new WaitForSeconds(showTime);
                GetComponent<Renderer>().enabled = false;
                float hideTime = Random.Range(1f, 3f);
                yield return new WaitForSeconds(hideTime);
            }
        }
	}

	void OnDisable()
	{
		// Clearing isLoop and stopping the coroutine lets OnEnable start a fresh one later.
		isLoop = false;
		StopCoroutine("Point");
	}
}
