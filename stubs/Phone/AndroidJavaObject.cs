// Stands in for UnityEngine.AndroidJavaClass and AndroidJavaObject as far as the phone's ad activity goes:
// UnityPlayer.currentActivity and its ShowAd(param) (QihooAdMgr.ShowAd), which Phone records.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;
		internal AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			if (className == "com.unity3d.player.UnityPlayerActivity" && methodName == "ShowAd" && args.Length == 1)
				Phone.ShowAd(args[0] as string);
			else
				throw new MissingMethodException(className, methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (FieldType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			throw new MissingFieldException(className, fieldName);
		}
	}
}
