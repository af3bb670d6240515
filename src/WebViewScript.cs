/*
 * Opens an in-app Android web view from two buttons, each first checking for a network connection.
 * With no network, the click sound plays and MainSystem shows its network error popup instead.
 * webView reports whether a web view object is held, and WebView_Close destroys it.
 */
using UnityEngine;

public class WebViewScript : MonoBehaviour
{

    private WebViewObject webViewObject;

    public bool webView
    {
        get
        {
            // True only while the webViewObject field holds a reference.
            if (webViewObject != null)
                return true; 
            else
                return false;
        }
    }

    public void WebView_Close()
    {
        Destroy(webViewObject);
    }

    public void WebView_Product()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
            MonoSingleton<MainSystem>.inst.VIDEO_ERROR_POPUP_OPEN(MainSystem.ERROR_TYPE.NETWORK_ERROR);
            return;
        }

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        string URL = string.Empty;

        // The URL is passed to the Android plugin's web view, which the plugin shows itself, not
        // through webViewObject.
        Prime31.EtceteraAndroid.showWebView(URL);
   }


    public void WebView_EventEnter()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
            MonoSingleton<MainSystem>.inst.VIDEO_ERROR_POPUP_OPEN(MainSystem.ERROR_TYPE.NETWORK_ERROR);
            return;
        }

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
        string URL = string.Empty;

        Prime31.EtceteraAndroid.showWebView(URL);
        
    }
}
