// Stands in for the phone's ad activity (the Java side of QihooAdMgr): it shows the ad the game asked for, and when
// the player has watched it to the end it calls the game back by name, as UnitySendMessage does.
using System;
using System.Linq;
using UnityEngine;

public static class Phone
{
	static string AdRequest;   // the parameter of the ad on screen, or null

	internal static void ShowAd(string param)
	{
		AdRequest = param;
		Console.WriteLine("ad: showing " + param);
	}

	// The host's `ad watched`: sends ShowReward(param) to the first live object whose behaviour has that method.
	// False when no ad is on screen or no object receives it.
	public static bool AdWatched()
	{
		string param = AdRequest;
		if (param == null) return false;
		AdRequest = null;
		MonoBehaviour target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(mb => Messages.Find(mb.GetType(), "ShowReward", param) != null);
		return target != null && Messages.Send(target.gameObject, "ShowReward", param);
	}

	// The host's `ad closed`: the player closed the ad early; the game is not called.
	public static bool AdClosed()
	{
		bool shown = AdRequest != null;
		AdRequest = null;
		return shown;
	}
}
