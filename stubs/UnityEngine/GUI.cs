// Stands in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle) as far as OnGUI code calls it:
// labels are recorded for the host, a text field returns what the host typed.
using System;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle textField { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin current;
		public static GUISkin skin { get { return current ?? (current = new GUISkin()); } set { current = value; } }

		public static void Label(Rect position, string text, GUIStyle style) { Engine.GuiLabels.Add(text); }

		// Returns the text the host typed (cut to maxLength), else the text it was given.
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (Engine.typedText != null)
			{
				text = Engine.typedText.Length > maxLength ? Engine.typedText.Substring(0, maxLength) : Engine.typedText;
				Engine.typedText = null;
			}
			return text;
		}
	}
}
