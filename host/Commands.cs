// Typed commands. A command is a static method marked [Command("name")] taking the rest of the line;
// other files can add commands to this partial class. Each prints its outcome in a line or two.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class CommandAttribute : Attribute
	{
		public readonly string Name;
		public CommandAttribute(string name) { Name = name; }
	}

	public static partial class Commands
	{
		static Dictionary<string, Action<string>> table;

		public static Dictionary<string, Action<string>> Table
		{
			get
			{
				if (table == null)
				{
					table = new Dictionary<string, Action<string>>();
					foreach (var m in typeof(Commands).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						foreach (var a in m.GetCustomAttributes<CommandAttribute>())
							table[a.Name] = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), m);
				}
				return table;
			}
		}

		/// <summary>Runs one typed line, then a frame; false once the player quits.</summary>
		public static bool Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0) return true;
			int space = line.IndexOf(' ');
			string name = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			if (name == "quit") { Console.WriteLine("bye"); return false; }
			Action<string> handler;
			if (!Table.TryGetValue(name, out handler)) { Console.WriteLine("unknown command"); return true; }
			try { handler(rest); }
			catch (Exception e) { Console.WriteLine("failed: " + e.Message); }
			Engine.Step();
			return true;
		}

		[Command("wait")]
		static void Wait(string rest)
		{
			float seconds;
			if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0) { Console.WriteLine("usage: wait SECONDS"); return; }
			// The phone's wall clock passes too (the hearts' refill reads it), so frames run at their real pace.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 1; i <= Math.Max(1, (int)Math.Round(seconds / Engine.FrameStep)) && !Engine.Quitting; i++)
			{
				Engine.Step();
				int ahead = (int)(i * Engine.FrameStep * 1000 - clock.ElapsedMilliseconds);
				if (ahead > 0) System.Threading.Thread.Sleep(ahead);
			}
			Console.WriteLine("waited " + rest + " s (" + Application.loadedLevelName + ")");
		}

		[Command("show")]
		static void Show(string rest)
		{
			Console.WriteLine("scene " + Application.loadedLevelName);
			foreach (var root in Engine.Roots()) ShowTree(root, 0);
			foreach (var label in Engine.GuiLabels) Console.WriteLine("GUI \"" + label + "\"");
		}

		static void ShowTree(GameObject go, int depth)
		{
			if (!go.activeSelf) return;
			var parts = new List<string> { new string(' ', depth * 2) + go.name };
			foreach (var c in Engine.ComponentsOf(go)) { string s = ShowLines.Describe(c); if (s != null) parts.Add(s); }
			Console.WriteLine(string.Join(" ", parts));
			for (int i = 0; i < go.transform.childCount; i++) ShowTree(go.transform.GetChild(i).gameObject, depth + 1);
		}
	}
}
