/*
 * Plays this object's AudioSource on each enable unless sound effects are off; the object named
 * spine_cheese plays it once more 2.5 s later, checking the setting again at that moment.
 */
using UnityEngine;

public class Nutjob_AudioPlayer : MonoBehaviour
{
    void OnEnable()
    {
        if (!MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF)
            GetComponent<AudioSource>().Play();

        if(gameObject.name == "spine_cheese")
        {
            Invoke("AudioRePlay", 2.5f);
        }
    }

    void AudioRePlay()
    {
        if (!MonoSingleton<MainSystem>.inst.isSOUNDFX_OFF)
            GetComponent<AudioSource>().Play();
    }
}
