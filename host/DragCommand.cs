// `drag X1 Y1 X2 Y2`: the finger goes down at screen point (X1, Y1) on the button there, moves to (X2, Y2) over half a
// second, and lifts. The button is the front-most active tk2dUIItem whose box collider holds the point, as tk2d's
// raycast from the main camera finds it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Commands
	{
		[Command("drag")]
		static void Drag(string rest)
		{
			float[] p = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
			if (p.Length != 4 || p.Any(float.IsNaN)) { Console.WriteLine("usage: drag X1 Y1 X2 Y2"); return; }
			tk2dUIItem item = ItemAt(p[0], p[1]);
			if (item == null) { Console.WriteLine("nothing to drag at " + p[0] + " " + p[1]); return; }
			Engine.SetMouse(p[0], p[1]);
			Engine.PressMouse();
			item.Press();
			Engine.Step();
			const int frames = 15;
			for (int i = 1; i <= frames; i++)
			{
				Engine.SetMouse(p[0] + (p[2] - p[0]) * i / frames, p[1] + (p[3] - p[1]) * i / frames);
				Engine.Step();
			}
			item.Release();
			Console.WriteLine("dragged " + item.name + " from " + p[0] + " " + p[1] + " to " + p[2] + " " + p[3]);
		}

		static tk2dUIItem ItemAt(float x, float y)
		{
			Camera cam = Camera.main;
			return cam == null ? null : ItemAt(cam.ScreenToWorldPoint(new Vector3(x, y, 0f)));
		}

		// The front-most button whose box holds the world point w (x and y).
		static tk2dUIItem ItemAt(Vector3 w)
		{
			tk2dUIItem best = null;
			float bestZ = float.MaxValue;
			foreach (var item in UnityEngine.Object.FindObjectsOfType<tk2dUIItem>())
			{
				var box = item.GetComponent<BoxCollider>();
				if (box == null || !item.enabled) continue;
				float sx = box.size.x, sy = box.size.y;
				for (Transform t = item.transform; t != null; t = t.parent) { sx *= t.localScale.x; sy *= t.localScale.y; }
				Vector3 c = item.transform.position;
				if (Math.Abs(w.x - c.x) * 2 <= Math.Abs(sx) && Math.Abs(w.y - c.y) * 2 <= Math.Abs(sy) && c.z < bestZ)
				{
					best = item;
					bestZ = c.z;
				}
			}
			return best;
		}
	}
}
