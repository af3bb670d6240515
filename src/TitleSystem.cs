using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TitleSystem : MonoBehaviour
{
    Coroutine SceneChange;
    public GameObject pf_SPLASH;
    public tk2dSprite pGameTitleObject;
    public tk2dSprite pCopyRights;
    public GameObject Icecream;
    public GameObject pf_LOGIN;
    public GameObject[] pObjectJump;

    public GameObject LoginBtnGuest;
    public GameObject LoginBtnFacebook;
    public GameObject GameDataLostTEXT;
    public GameObject pGoogleLoginLoading;
    public GameObject pGoogleLoginBack;

    AsyncOperation async = null;

    void Start()
    {
        // Turns off the loading overlay, which may still be showing from MainSystem.
        MonoSingleton<MainSystem>.inst.pf_LoadingObject.SetActive(false);
        StartCoroutine("TitleAnimation");

        if (!MonoSingleton<MainSystem>.inst.isBGM_OFF)
        {
            GetComponent<AudioSource>().Play();
        }
    }
    void InitSetting()
    {
        // Everything starts fully transparent so the fades below begin from nothing.
        pGameTitleObject.color = Color.white.sA(0f);
        pCopyRights.color = Color.white.sA(0f);
        Icecream.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(new Color(1f, 1f, 1f, 0f));

        pf_SPLASH.SetActive(true);
        pf_LOGIN.SetActive(false);
    }

   IEnumerator TitleAnimation()
    {
        InitSetting();
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(FadeInEvent(pGameTitleObject, 20, 0.5f));
        StartCoroutine(FadeInEvent(pCopyRights, 20, 0.5f));

        // The character snaps straight to opaque rather than fading in.
        Icecream.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(Color.white);

        // The title fades in over 0.5s, so this holds it fully visible for about 2.2s.
        yield return new WaitForSeconds(2.7f);

        StartCoroutine(FadeOutEvent(pGameTitleObject, 20, 0.5f));
        StartCoroutine(FadeOutEvent(pCopyRights, 20, 0.5f));
        SpineFadeOut(Icecream);
        // The fade-outs take about 0.5s, leaving about 1.5s of blank screen before the login
        // panel.
        yield return new WaitForSeconds(2f);
        pf_LOGIN.SetActive(true);

        foreach(tk2dSprite sp in pf_LOGIN.transform.GetComponentsInChildren<tk2dSprite>())
        {
            sp.color = new Color(1f, 1f, 1f, 0f);
            StartCoroutine(FadeInEvent(sp, 20, 1f));
        }
        yield return new WaitForSeconds(2f);

        LoginBtnGuest.SetActive(true);
        foreach (tk2dSprite sp in LoginBtnGuest.transform.GetComponentsInChildren<tk2dSprite>())
        {
            sp.color = new Color(1f, 1f, 1f, 0f);
            StartCoroutine(FadeInEvent(sp, 20, 1f));
        }

        // The splash stays active through the whole sequence and is switched off only once the
        // guest button starts fading in.
        pf_SPLASH.SetActive(false);
        
    }

    public void SpineFadeOut(GameObject _spineObject)
    {
        StartCoroutine(SpineFadeOutAction(_spineObject.GetComponent<Spine.Unity.SkeletonAnimation>()));
    }

    /// <summary>
    /// Alpha goes 1 - i/24 for i = 0..24, so it reaches exactly 0 on the 25th step; 25 × 0.02s is
    /// about 0.5s.
    /// </summary>
    IEnumerator SpineFadeOutAction(Spine.Unity.SkeletonAnimation _spineAnim)
    {
        for (int i = 0; i < 25; i++)
        {
            _spineAnim.skeleton.SetColor(new Color(1f, 1f, 1f, 1 - i / 24f));
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Each object bounces down to local Y -3 and back, with starts staggered 0.2s apart; it never
    /// ends until the coroutine is stopped.
    /// </summary>
    IEnumerator JumpAnimation()
    {
        while (true)
        {
            for (int i = 0; i < pObjectJump.Length; i++)
            {
                LeanTween.moveLocalY(pObjectJump[i], -3f, 0.3f).setLoopPingPong().setRepeat(2);
                yield return new WaitForSeconds(0.2f);

            }
        }

    }

    /// <summary>
    /// Alpha climbs by 1/FadeTime a step and reaches 1 at the last step, whatever maxTime is.
    /// </summary>
    IEnumerator FadeInEvent(tk2dSprite _sprite, int FadeTime, float maxTime = 1f)
    {
        int step = 0;
        while (step < FadeTime)
        {
            step += 1;
            _sprite.color = Color.white.sA(step / (float)FadeTime);

            // Each step waits maxTime / FadeTime, e.g. 0.5 / 20 = 0.025s, so the whole fade lasts
            // about maxTime.
            yield return new WaitForSeconds(maxTime / FadeTime);
        }

    }

    IEnumerator FadeOutEvent(tk2dSprite _sprite, int FadeTime, float MaxTime = 1f)
    {
        int iFadeOut = FadeTime;

        while (iFadeOut > 0)
        {
            iFadeOut--;
            // The first step already drops alpha to (FadeTime - 1) / FadeTime, e.g. 19/20 = 0.95,
            // and the last step sets it to 0.
            _sprite.color = Color.white.sA(iFadeOut / (FadeTime * 1f));

            yield return new WaitForSeconds(MaxTime / FadeTime);
        }

    }

    IEnumerator StartLoading(string Scene)
    {
        MonoSingleton<MainSystem>.inst.LoadingOn();
        // Collects garbage before the new scene loads; yielding the AsyncOperation waits until the
        // load finishes.
        System.GC.Collect();
        async = Application.LoadLevelAsync(Scene);
        yield return async;
    }

    IEnumerator LoginEvent()
    {
        pGoogleLoginBack.SetActive(true);
        pGoogleLoginLoading.SetActive(true);
        LeanTween.rotateAround(pGoogleLoginLoading, Vector3.back, 360, 1f).setUseEstimatedTime(true).setRepeat(-1);

        LeanTween.cancel(pGoogleLoginLoading);
        pGoogleLoginLoading.SetActive(false);
        pGoogleLoginBack.SetActive(false);
        LoginBtnGuest.SetActive(false);
        GameDataLostTEXT.SetActive(false);

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        foreach(tk2dSprite sp in pf_LOGIN.transform.GetComponentsInChildren<tk2dSprite>())
        {
            // Every login sprite is made fully opaque first; those named LEFT or RIGHT skip the
            // fade and stay visible until the panel is deactivated.
            sp.color = new Color(1f, 1f, 1f, 1f);
            if (sp.gameObject.name == "LEFT" || sp.gameObject.name == "RIGHT")
                continue;
            StartCoroutine(FadeOutEvent(sp, 20, 0.5f));
        }
        yield return new WaitForSeconds(1f);

        MonoSingleton<MainSystem>.inst.LoadingOn();
        MonoSingleton<MainSystem>.inst.DataLoadInit();
        pf_LOGIN.SetActive(false);

        yield return new WaitForSeconds(1f);
        // The scene load starts about 2s after the fade-out began, once DataLoadInit has been
        // called.
        SceneChange = StartCoroutine("StartLoading", "ThemeScene");
    }

}
