/*
 * Plays a one-shot Spine animation on this object over and over, with a random pause before each
 * play. The skeleton starts transparent black and turns visible white before the first play. It
 * stays visible afterwards.
 */
using UnityEngine;
using System.Collections;

public class YellowCircleDelay : MonoBehaviour {

    Spine.Unity.SkeletonAnimation YellowCircle;
    float fTimeScale =1f;
    void Start () {

        YellowCircle = GetComponent<Spine.Unity.SkeletonAnimation>();
        // Reads the time scale once, so later changes to it don't affect the wait after each play.
        fTimeScale = YellowCircle.timeScale;
         
        YellowCircle.skeleton.SetColor(new Color(0f, 0f, 0f, 0f));
        StartCoroutine("DelayAnim");

    }

    IEnumerator DelayAnim()
    {
        while (true)
        {
            float DelayTime = 1f;
            // Range(0.1, 0.4) × 10 gives a pause of 1 to 4 seconds.
            DelayTime = (UnityEngine.Random.Range(0.1f, 0.4f) * 10f);
            yield return new WaitForSeconds(DelayTime);
            YellowCircle.skeleton.SetColor(Color.white);

            YellowCircle.state.SetAnimation(0, "yyy", false);
            // With a time scale of 2, for example, this waits 2 seconds before the next random
            // pause starts.
            yield return new WaitForSeconds(1f*fTimeScale);

        }

    }
    	
}
