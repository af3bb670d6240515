// Stands in for Prime31.EtceteraAndroid: the phone's web view and notifications, printed as what the phone would do.
using System;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static void showWebView(string url)
		{
			Console.WriteLine("webview: " + url);
		}

		public static void cancelAllNotifications()
		{
			Console.WriteLine("notifications: all cancelled");
		}
	}
}
