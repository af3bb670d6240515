// Stands in for Signalphire's AndroidBuddy: the phone's runtime permissions (asked in a dialog the host answers) and toasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Signalphire.AndroidBuddyPermissions;
using UnityEngine;

namespace Signalphire
{
	public class AndroidBuddy
	{
		public enum ToastDuration { SHORT, LONG }

		public static readonly AndroidBuddy Instance = new AndroidBuddy();
		public static event Action<List<AndroidPermissionRequestResult>> OnAndroidPermissionCallback;

		static string[] pending;   // the permissions of the dialog on screen

		public StatusResponse GetAndroidPermissionStatus(string permission)
		{
			return Read(permission) == "granted" ? StatusResponse.PERMISSION_GRANTED : StatusResponse.PERMISSION_DENIED;
		}

		// Android shows its dialog for what is neither granted nor blocked; when nothing is left it answers at once.
		public void RequestAndroidPermissions(string[] permissions)
		{
			string[] ask = permissions.Where(p => Read(p) != "granted" && Read(p) != "never").ToArray();
			if (ask.Length == 0) { Deliver(permissions); return; }
			pending = permissions;
			Console.WriteLine("permission: asking " + string.Join(", ", ask));
		}

		public void ShowToast(string text, ToastDuration duration)
		{
			Console.WriteLine("toast: " + text);
		}

		// The host's `permission allow|deny`: the player answers the dialog on screen; false when there is none.
		// As on Android 11 and later, a second denial blocks the permission ("don't ask again").
		public static bool AnswerPermissionDialog(bool allow)
		{
			if (pending == null) return false;
			string[] asked = pending;
			pending = null;
			foreach (string p in asked)
			{
				string s = Read(p);
				if (s != "granted" && s != "never") Write(p, allow ? "granted" : s == "denied" ? "never" : "denied");
			}
			Deliver(asked);
			return true;
		}

		static void Deliver(string[] permissions)
		{
			var results = permissions.Select(p =>
			{
				var status = Read(p) == "granted" ? NativeAndroidPermissionStatus.PERMISSION_GRANTED : NativeAndroidPermissionStatus.PERMISSION_DENIED;
				return new AndroidPermissionRequestResult { Permission = p, Status = status, NeverAskAgain = Read(p) == "never" };
			}).ToList();
			if (OnAndroidPermissionCallback != null) OnAndroidPermissionCallback(results);
		}

		// The phone keeps its answers across starts: lines "permission=granted|denied|never" beside the app's data.
		static string StateFile { get { return Path.Combine(Application.persistentDataPath, "android_permissions.txt"); } }

		static string Read(string permission)
		{
			if (!File.Exists(StateFile)) return null;
			string line = File.ReadAllLines(StateFile).FirstOrDefault(l => l.StartsWith(permission + "="));
			return line == null ? null : line.Substring(permission.Length + 1);
		}

		static void Write(string permission, string state)
		{
			var lines = File.Exists(StateFile) ? File.ReadAllLines(StateFile).Where(l => !l.StartsWith(permission + "=")).ToList() : new List<string>();
			lines.Add(permission + "=" + state);
			File.WriteAllLines(StateFile, lines);
		}
	}
}

namespace Signalphire.AndroidBuddyPermissions
{
	// Android's PackageManager values.
	public enum NativeAndroidPermissionStatus { PERMISSION_GRANTED = 0, PERMISSION_DENIED = -1 }
	public enum StatusResponse { PERMISSION_GRANTED = 0, PERMISSION_DENIED = -1 }

	public class AndroidPermissionRequestResult
	{
		public string Permission;
		public NativeAndroidPermissionStatus Status;
		public bool NeverAskAgain;
	}
}
