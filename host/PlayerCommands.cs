// The player's inputs: taps on buttons, typing, the back key, leaving the app, the phone's ad and permission dialogs.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Commands
	{
		/// <summary>The active object at PATH (root name, then child names joined by '/').</summary>
		public static GameObject FindPath(string path)
		{
			// The path splits at its first '/' only, so "A/B/C" gives root "A" and the rest "B/C",
			// which Transform.Find walks child by child.
			string[] parts = path.Split(new[] { '/' }, 2);
			// Several active roots may share a name; each is tried in turn and the first that
			// holds the rest of the path wins.
			foreach (var root in Engine.Roots().Where(r => r.activeSelf && r.name == parts[0]))
			{
				Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		[Command("click")]
		static void Click(string rest)
		{
			GameObject go = FindPath(rest);
			// A missing object and an object with no tk2dUIItem both get the same "no button"
			// reply.
			tk2dUIItem item = go == null ? null : go.GetComponent<tk2dUIItem>();
			if (item == null) { Console.WriteLine("no button at " + rest); return; }
			Console.WriteLine(item.Click() ? "clicked " + rest : "the button does not answer");
		}

		[Command("type")]
		static void Type(string rest)
		{
			Engine.Type(rest);
			Console.WriteLine("typed \"" + rest + "\"");
		}

		[Command("key")]
		static void Key(string rest)
		{
			if (rest != "escape") { Console.WriteLine("usage: key escape"); return; }
			Engine.PressEscape();
			Console.WriteLine("pressed escape");
		}

		[Command("pause")]
		static void Pause(string rest)
		{
			float seconds;
			// Both unparsable and negative seconds print the usage line.
			if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0) { Console.WriteLine("usage: pause SECONDS"); return; }
			Engine.Pause(seconds);
			Console.WriteLine("back after " + rest + " s (" + Application.loadedLevelName + ")");
		}

		[Command("ad")]
		static void Ad(string rest)
		{
			// Any word but watched or closed skips Phone entirely, so shown stays false and the
			// next line prints the usage rather than "no ad is showing".
			bool shown = rest == "watched" ? Phone.AdWatched() : rest == "closed" ? Phone.AdClosed() : false;
			Console.WriteLine(rest != "watched" && rest != "closed" ? "usage: ad watched|closed" : shown ? "ad " + rest : "no ad is showing");
		}

		[Command("permission")]
		static void Permission(string rest)
		{
			if (rest != "allow" && rest != "deny") { Console.WriteLine("usage: permission allow|deny"); return; }
			// Only "allow" answers true; "deny" passes false.
			Console.WriteLine(Signalphire.AndroidBuddy.AnswerPermissionDialog(rest == "allow") ? "permission " + rest : "no permission dialog is open");
		}
	}
}
