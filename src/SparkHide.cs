/*
 * While the object is active, loops the Spine track-0 animation named "animation". Each cycle
 * shows it opaque for 4 seconds, fades it out over 1 second, then pauses 0.4 seconds, for 5.4
 * seconds per cycle. The coroutine is started and stopped by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class SparkHide : MonoBehaviour
{
    public SkeletonAnimation _Object;

    void OnEnable()
    {
        if (_Object == null)
        {
            _Object = GetComponent<SkeletonAnimation>();
        }

        StartCoroutine("SpineAnim");
    }

    private void OnDisable()
    {
        StopCoroutine("SpineAnim");
    }

    IEnumerator SpineAnim()
    {
        while (gameObject.activeSelf)
        {
            _Object.skeleton.SetColor(Color.white);
            _Object.state.SetAnimation(0, "animation", false);
            yield return new WaitForSeconds(4f);

            for (int i = 0; i < 20; ++i)
            {
                // i/19f runs from 0 to 1, so alpha falls from 1 to exactly 0 on the last of 20
                // steps.
                _Object.skeleton.SetColor(new Color(1f,1f,1f, 1f - (i/19f)));
                yield return new WaitForSeconds(0.05f);
            }

            yield return new WaitForSeconds(0.4f);
            
        }
    }
}
