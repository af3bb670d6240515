/*
 * Blinks this object's renderer while enabled: a rapid random flicker when fast is set, otherwise
 * a 0.75 s visible animation followed by a 1–3 s hidden gap. Enabling restarts the loop and
 * disabling stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Heather_Twinkle : MonoBehaviour
{
    bool isLoop;
    public bool fast;
    private tk2dSpriteAnimator HeatherAnim;

    void OnEnable()
    {
        isLoop = true;
        HeatherAnim = GetComponent<tk2dSpriteAnimator>();
        StartCoroutine("Point");
    }

    IEnumerator Point()
    {
        // fast is read once when the coroutine starts, so changing it only takes effect on the
        // next enable.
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

                float showTime = 0.75f;
                HeatherAnim.PlayFrom(0);
                yield return new WaitForSeconds(showTime);

                GetComponent<Renderer>().enabled = false;
                float hideTime = Random.Range(1f, 3.0f);
                yield return new WaitForSeconds(hideTime);
            }
        }
    }

    /// <summary>
    /// Stopping by name works because the coroutine was started with the same string.
    /// </summary>
    void OnDisable()
    {
        isLoop = false;
        StopCoroutine("Point");
    }
}  // class Heather_Twinkle
