/*
 * Replays the sprite animation on this object from its first frame at random intervals, forever,
 * starting once Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Feng_InHouse : MonoBehaviour
{
    private tk2dSpriteAnimator tk2dAnim;

    // Use this for initialization
    void Start()
    {
        tk2dAnim = GetComponent<tk2dSpriteAnimator>();

        StartCoroutine("Point");
    }

    IEnumerator Point()
    {
        while (true)
        {
            // A random 2–5 s wait plus the fixed 1 s wait below puts 3–6 s between plays.
            float Rtime = Random.Range(2.0f, 5.0f);

            yield return new WaitForSeconds(Rtime);
            tk2dAnim.PlayFromFrame(0);

            yield return new WaitForSeconds(1.0f);
        }
    }
}  // class Feng_InHouse
