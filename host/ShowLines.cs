// What `show` prints for a component: texts, sprite names, bar values, buttons. The add-on types are read
// by member name, so this compiles whatever add-on stand-ins exist.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Host
{
	static class ShowLines
	{
		public static string Describe(Component c)
		{
			switch (c.GetType().Name)
			{
				case "tk2dTextMesh":
				case "RPGTextMesh":
				case "SysFontText":
					object text = Member(c, "text") ?? Member(c, "Text");
					return text == null ? null : "\"" + text.ToString().Replace("\n", "\\n") + "\"";
				case "tk2dUIProgressBar":
					object v = Member(c, "Value");
					return v == null ? null : "bar=" + Convert.ToSingle(v).ToString("0.00", CultureInfo.InvariantCulture);
				case "tk2dUIItem":
					return "[button]";
			}
			// tk2d sprites of any kind
			object sprite = c is MonoBehaviour ? Member(c, "CurrentSprite") : null;
			object name = sprite == null ? null : Member(sprite, "name");
			return string.IsNullOrEmpty(name as string) ? null : "sprite=" + name;
		}

		static object Member(object o, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Type t = o.GetType();
			PropertyInfo p = t.GetProperty(name, flags);
			if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(o);
			FieldInfo f = t.GetField(name, flags);
			return f?.GetValue(o);
		}
	}
}
