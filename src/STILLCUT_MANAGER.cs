/*
 * Plays a four-scene intro cutscene once enabled, then loads the Title scene. Stillcut_Play is the
 * single driving coroutine: InitPos puts every panel in its start pose, LeanTween slides panels
 * into view with sound cues, and at several points the coroutine waits on isNext, which only Next
 * sets. Replay restarts the coroutine from the reset pose. The last scene waits about 2 s for a
 * tap, or ends on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class STILLCUT_MANAGER : MonoBehaviour
{
    /// <summary>
    /// Public, but OnEnable overwrites it with this object's own AudioSource.
    /// </summary>
    public AudioSource _MainAudioSouce;
    public GameObject Hand;

    public GameObject Scene1_1, Scene1_2;
    public GameObject Scene2_1, Scene2_2;
    public GameObject Scene3_BG, Scene3_Mayor, Scene3_Girl, Scene3_Train;
    public GameObject Scene4_BG, Scene4_Shot, Scene4_Friends, Scene4_Line, Scene4_Feng, Scene4_Text;

    public GameObject ReplayButton;

    public AudioClip Scene_Page_clip,
                               Scene1_1_clip,
                               Scene1_2_clip,
                               Scene2_1_clip,
                               Scene2_2_clip,
                               Scene3_1_clip,
                               Scene3_2_clip,
                               Scene3_3_clip,
                               Scene4_1_clip,
                               Scene4_2_clip;

    /// <summary>
    /// Set by Next and polled every 0.2 s by the coroutine; it is cleared before each wait so a tap
    /// made earlier does not skip a page.
    /// </summary>
    bool isNext;

    /// <summary>
    /// Start poses: panels sit here before they tween in and return here when their scene leaves;
    /// within a scene z steps down by one per layer, matching the target poses.
    /// </summary>
    Vector3
              Init_Scene1_1_pos = new Vector3(0, 32, 0),
              Init_Scene1_2_pos = new Vector3(0, -33, 0),
              Init_Scene2_1_pos = new Vector3(0, 32, 0),
              Init_Scene2_2_pos = new Vector3(0, -32, 0),
              Init_Scene3_BG = new Vector3(-32, 0, 0),
              Init_Scene3_Mayor_pos = new Vector3(2.9f, 23f, -1),
              Init_Scene3_Girl_pos = new Vector3(-3.21f, 23f, -2),
              Init_Scene4_BG_pos = new Vector3(32, 0, 0),
              Init_Scene4_Shot_pos = new Vector3(20, 28f, -1),
              Init_Scene4_Friends_pos = new Vector3(0, 22, -2),
              Init_Scene4_Line_pos = new Vector3(35.5f, 3.8f, -3),
              Init_Scene4_FENG_pos = new Vector3(2.8f, -31f, -4),
              Init_Scene4_Text_pos = new Vector3(-26f, -7.5f, -5);

    /// <summary>
    /// Target poses each panel tweens to while its scene is shown; each shares z with its start
    /// pose, e.g. Scene3_Mayor moves from y 23 to y -18 at x 2.9.
    /// </summary>
    Vector3
             Scene1_1_pos = new Vector3(0, 9.5f, 0),
             Scene1_2_pos = new Vector3(0, -9.3f, 0),
             Scene2_1_pos = new Vector3(0, 9.9f, 0),
             Scene2_2_pos = new Vector3(0, -9.3f, 0),
             Scene3_BG_pos = new Vector3(0, 0, 0),
             Scene3_Mayor_pos = new Vector3(2.9f, -18f, -1),
             Scene3_Girl_pos = new Vector3(-3.21f, -19f, -2),
             Scene4_BG_pos = new Vector3(0, 0, 0),
             Scene4_Shot_pos = new Vector3(0f, -8.9f, -1),
             Scene4_Friends_pos = new Vector3(0f, -10, -2),
             Scene4_Line_pos = new Vector3(0, -2.3f, -3),
             Scene4_FENG_pos = new Vector3(2.8f, -10.5f, -4),
             Scene4_Text_pos = new Vector3(0, -2, -5);

    /// <summary>
    /// Five symbols that InitPos scales to zero and scene three pops to full scale; InitPos and the
    /// scene-three steps expect every slot to be assigned.
    /// </summary>
    public GameObject[] DollerSymbol = new GameObject[5];

    /// <summary>
    /// Each enable starts a fresh run; the AudioSource must be on this same object.
    /// </summary>
    private void OnEnable()
    {
        _MainAudioSouce = GetComponent<AudioSource>();
        StartCoroutine("Stillcut_Play");
    }

    /// <summary>
    /// Resets every panel to its start pose and every symbol to zero scale, and hides the replay
    /// button, so each run begins from the same state.
    /// </summary>
    void InitPos()
    {
        ReplayButton.SetActive(false);

        Scene1_1.transform.localPosition = Init_Scene1_1_pos;
        Scene1_2.transform.localPosition = Init_Scene1_2_pos;

        Scene2_1.transform.localPosition = Init_Scene2_1_pos;
        Scene2_2.transform.localPosition = Init_Scene2_2_pos;

        Scene3_BG.transform.localPosition = Init_Scene3_BG;
        Scene3_Mayor.transform.localPosition = Init_Scene3_Mayor_pos;
        Scene3_Girl.transform.localPosition = Init_Scene3_Girl_pos;

        for (int i = 0; i < DollerSymbol.Length; i++)
        {
            DollerSymbol[i].transform.localScale = Vector3.zero;
        }

        Scene4_BG.transform.localPosition = Init_Scene4_BG_pos;
        Scene4_Shot.transform.localPosition = Init_Scene4_Shot_pos;
        // The shot starts at half size and grows to 0.65, 0.8 and finally 1 over its flight in
        // scene four.
        Scene4_Shot.transform.localScale = Vector3.one * 0.5f;
        Scene4_Friends.transform.localPosition = Init_Scene4_Friends_pos;
        Scene4_Line.transform.localPosition = Init_Scene4_Line_pos;
        Scene4_Feng.transform.localPosition = Init_Scene4_FENG_pos;
        Scene4_Text.transform.localPosition = Init_Scene4_Text_pos;
    }

    IEnumerator Stillcut_Play()
    {
        // Hides the logo held by the main camera's splash component before anything is shown.
        Camera.main.GetComponent<splash>().MyLogo.SetActive(false);
        InitPos();

        // A short pause before the first page sound and slide.
        yield return new WaitForSeconds(0.2f);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        _MainAudioSouce.PlayOneShot(Scene1_1_clip);

        // Estimated time lets LeanTween advance on unscaled time; the 0.5 s ease-out slide arrives
        // fast and then settles.
        LeanTween.moveLocal(Scene1_1, Scene1_1_pos, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.4f);

        // The hand prompt is shown only while a tap is awaited and is hidden as soon as one
        // arrives.
        Hand.SetActive(true);

        // Tap wait: the loop checks the flag every 0.2 s, so a tap is acted on up to 0.2 s late.
        isNext = false;
        while (!isNext)
        {
            yield return new WaitForSeconds(0.2f);
        }
        isNext = false;

        Hand.SetActive(false);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        _MainAudioSouce.PlayOneShot(Scene1_2_clip);
        LeanTween.moveLocal(Scene1_2, Scene1_2_pos, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.5f);

        Hand.SetActive(true);
        isNext = false;
        while (!isNext)
        {
            yield return new WaitForSeconds(0.2f);
        }
        isNext = false;

        Hand.SetActive(false);
        // Cancelling drops any tween still running on the two panels, so the exit tweens alone
        // move them back to their start poses.
        LeanTween.cancel(Scene1_1);
        LeanTween.cancel(Scene1_2);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);

        // Both scene-one panels leave together in 0.2 s with an ease-in, and the 0.5 s wait below
        // lets them clear before scene two enters.
        LeanTween.moveLocal(Scene1_1, Init_Scene1_1_pos, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);
        LeanTween.moveLocal(Scene1_2, Init_Scene1_2_pos, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);


        yield return new WaitForSeconds(0.5f);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        _MainAudioSouce.PlayOneShot(Scene2_1_clip);

        LeanTween.moveLocal(Scene2_1, Scene2_1_pos, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.5f);

        Hand.SetActive(true);

        isNext = false;
        while (!isNext)
        {
            yield return new WaitForSeconds(0.2f);
        }
        isNext = false;

        Hand.SetActive(false);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        _MainAudioSouce.PlayOneShot(Scene2_2_clip);
        LeanTween.moveLocal(Scene2_2, Scene2_2_pos, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.5f);

        Hand.SetActive(true);
        isNext = false;
        while (!isNext)
        {
            yield return new WaitForSeconds(0.2f);
        }
        isNext = false;

        Hand.SetActive(false);
        LeanTween.cancel(Scene2_1);
        LeanTween.cancel(Scene2_2);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);

        LeanTween.moveLocal(Scene2_1, Init_Scene2_1_pos, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);
        LeanTween.moveLocal(Scene2_2, Init_Scene2_2_pos, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);

        yield return new WaitForSeconds(0.5f);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        // Scene three: the background slides in from x -32 first, then the mayor and the girl drop
        // from y 23 with their own clips 0.2 s apart.
        LeanTween.moveLocal(Scene3_BG, Scene3_BG_pos, 0.3f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.5f);

        _MainAudioSouce.PlayOneShot(Scene3_1_clip);
        LeanTween.moveLocal(Scene3_Mayor, Scene3_Mayor_pos, 0.6f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.2f);

        _MainAudioSouce.PlayOneShot(Scene3_2_clip);
        LeanTween.moveLocal(Scene3_Girl, Scene3_Girl_pos, 0.4f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.6f);

        // The five symbols pop in the order 0, 1, 4, 3, 2, about 0.1 s apart and each with the
        // same clip; the last three also carry a 0.1 s tween delay.
        _MainAudioSouce.PlayOneShot(Scene3_3_clip);
        LeanTween.scale(DollerSymbol[0], Vector3.one, 0.4f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBounce);

        yield return new WaitForSeconds(0.1f);

        _MainAudioSouce.PlayOneShot(Scene3_3_clip);
        LeanTween.scale(DollerSymbol[1], Vector3.one, 0.4f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBounce);

        yield return new WaitForSeconds(0.1f);

        _MainAudioSouce.PlayOneShot(Scene3_3_clip);
        LeanTween.scale(DollerSymbol[4], Vector3.one, 0.4f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBounce).setDelay(0.1f);

        yield return new WaitForSeconds(0.1f);

        _MainAudioSouce.PlayOneShot(Scene3_3_clip);
        LeanTween.scale(DollerSymbol[3], Vector3.one, 0.4f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBounce).setDelay(0.1f);

        yield return new WaitForSeconds(0.1f);

        _MainAudioSouce.PlayOneShot(Scene3_3_clip);
        LeanTween.scale(DollerSymbol[2], Vector3.one, 0.3f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBounce).setDelay(0.1f);

        yield return new WaitForSeconds(0.7f);

        Hand.SetActive(true);
        isNext = false;
        while (!isNext)
        {
            yield return new WaitForSeconds(0.2f);
        }
        isNext = false;

        Hand.SetActive(false);

        // Stops any bounce still running, so the shrink tweens below take the symbols back to
        // zero.
        for (int i = 0; i < 5; i++)
        {
            LeanTween.cancel(DollerSymbol[i]);
        }

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        LeanTween.cancel(Scene3_Girl);
        LeanTween.cancel(Scene3_Mayor);

        // Scene three leaves in steps: the symbols shrink in 0.1 s, then both characters return
        // up, and 0.1 s later the background slides back to x -32.
        LeanTween.scale(DollerSymbol[0], Vector3.zero, 0.1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);
        LeanTween.scale(DollerSymbol[1], Vector3.zero, 0.1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);
        LeanTween.scale(DollerSymbol[2], Vector3.zero, 0.1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);
        LeanTween.scale(DollerSymbol[3], Vector3.zero, 0.1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);
        LeanTween.scale(DollerSymbol[4], Vector3.zero, 0.1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);

        yield return new WaitForSeconds(0.1f);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        LeanTween.moveLocal(Scene3_Girl, Init_Scene3_Girl_pos, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);
        LeanTween.moveLocal(Scene3_Mayor, Init_Scene3_Mayor_pos, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);

        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocal(Scene3_BG, Init_Scene3_BG, 0.2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInExpo);

        yield return new WaitForSeconds(0.4f);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        // Scene four: the background slides in from x 32, then the shot flies a four-leg path.
        LeanTween.moveLocal(Scene4_BG, Scene4_BG_pos, 0.3f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.3f);

        // Each leg's wait (0.57, 0.98, 0.75 s) is a little shorter than its tweens (0.6, 1, 0.8
        // s), so the next move, turn and scale begin just before the previous ones finish.
        LeanTween.moveLocal(Scene4_Shot, new Vector3(-14, 8.6f, -1), 0.6f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotateZ(Scene4_Shot, -30, 0.6f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);

        yield return new WaitForSeconds(0.57f);

        LeanTween.moveLocal(Scene4_Shot, new Vector3(12, -1, -1), 1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotateZ(Scene4_Shot, 15, 1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scale(Scene4_Shot, Vector3.one * 0.65f, 1f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);

        yield return new WaitForSeconds(0.98f);

        LeanTween.moveLocal(Scene4_Shot, new Vector3(-8f, -9.5f, -1), 0.8f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotateZ(Scene4_Shot, -20, 0.8f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scale(Scene4_Shot, Vector3.one * 0.8f, 0.8f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);

        yield return new WaitForSeconds(0.75f);

        // The final leg lands the shot at its target pose, upright and at full scale, and 1 s
        // passes before the friends bounce in.
        LeanTween.moveLocal(Scene4_Shot, Scene4_Shot_pos, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotateZ(Scene4_Shot, 0, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scale(Scene4_Shot, Vector3.one, 0.5f).setUseEstimatedTime(true).setEase(LeanTweenType.easeInOutSine);

        yield return new WaitForSeconds(1f);

        _MainAudioSouce.PlayOneShot(Scene4_1_clip);
        // The remaining pieces enter in the order friends, line, text and Feng, each with its own
        // clip, spaced 0.5, 0.3 and 0.6 s apart.
        LeanTween.moveLocal(Scene4_Friends, Scene4_Friends_pos, 0.4f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBounce);

        yield return new WaitForSeconds(0.5f);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        LeanTween.moveLocal(Scene4_Line, Scene4_Line_pos, 0.4f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.3f);

        _MainAudioSouce.PlayOneShot(Scene_Page_clip);
        LeanTween.moveLocal(Scene4_Text, Scene4_Text_pos, 0.3f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutExpo);

        yield return new WaitForSeconds(0.6f);

        _MainAudioSouce.PlayOneShot(Scene4_2_clip);
        LeanTween.moveLocal(Scene4_Feng, Scene4_FENG_pos, 0.3f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBack);

        // The last wait ends on a tap or once delayTime reaches 2, about ten 0.2 s passes,
        // whichever comes first; either way the Title scene loads.
        isNext = false;
        float delayTime = 0;
        while (!isNext)
        {
            yield return new WaitForSeconds(0.2f);
            delayTime += 0.2f;
            if (delayTime >= 2f)
            {
                break;
            }
        }

        Camera.main.GetComponent<splash>().ChangeScene("Title");
    }

    /// <summary>
    /// Only raises the flag; the coroutine acts on it at its next 0.2 s check.
    /// </summary>
    void Next()
    {
        isNext = true;
    }

    /// <summary>
    /// Stopping by name ends the running coroutine, and the restart begins with InitPos, so a
    /// replay in mid-scene puts every panel back in its start pose.
    /// </summary>
    void Replay()
    {
        StopCoroutine("Stillcut_Play");
        StartCoroutine("Stillcut_Play");
    }
}  // class STILLCUT_MANAGER
