/*
 * Makes a row of objects hop in turn while the loading screen is enabled, restarting the wave
 * until the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DummiesMan;

public class LoadingTheme : MonoBehaviour
{
    public GameObject[] pObjectJump;

    void OnEnable()
    {
        for (int i = 0; i < pObjectJump.Length; i++)
        {
            // Cancels tweens left from a previous enable before placing each object back at y =
            // -4.2.
            LeanTween.cancel(pObjectJump[i]);
            pObjectJump[i].transform.localPosition = pObjectJump[i].transform.localPosition.sY(-4.2f);
        }

        StartCoroutine("JumpAnimation");
    }

    void OnDisable()
    {
        StopCoroutine("JumpAnimation");
    }
    
    IEnumerator JumpAnimation()
    {
        while (true)
        {
            for (int i = 0; i < pObjectJump.Length; i++)
            {
                // Each hop ping-pongs to -3 over 0.3 s and repeats twice, while the 0.2 s wait
                // starts the next object before the previous one lands, giving a wave.
                LeanTween.moveLocalY(pObjectJump[i], -3.0f, 0.3f).setLoopPingPong().setRepeat(2);
                yield return new WaitForSeconds(0.2f);
            }
        }

    }
}
