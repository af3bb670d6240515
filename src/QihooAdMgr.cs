/*
 * Persistent bridge that asks the current Android activity to show an ad and routes reward
 * callbacks to MainSystem's reward popup.
 */
using UnityEngine;

public class QihooAdMgr : MonoBehaviour
{
	public static QihooAdMgr Inst = null;

	// Use this for initialization
	void Start ()
	{
		// Inst stays null until Start runs.
		Inst = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowAd(string param)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ShowAd", param);
	}

	public void ShowReward(string param)
	{
		MonoSingleton<MainSystem>.inst.RwardOpenPopupOn(param);
	}

	void Update()
	{
	
	}

	public void GetReward(string param)
	{
		MonoSingleton<MainSystem>.inst.RwardOpenPopupOn(param);
	}
	
}
