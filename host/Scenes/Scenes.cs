// Scene and prefab builders. Each file of this partial class registers its own builders in a static
// method named Register...() taking no arguments; RegisterAll calls every one of them.
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			foreach (var m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(m => m.Name.StartsWith("Register") && m.Name != nameof(RegisterAll) && m.GetParameters().Length == 0)
				.OrderBy(m => m.Name))
				m.Invoke(null, null);
		}

		// A button that sends method to target when tapped, as a scene wires a tk2dUIItem.
		static tk2dUIItem Button(string name, Transform parent, GameObject target, string method)
		{
			tk2dUIItem item = Make(name, parent).AddComponent<tk2dUIItem>();
			item.sendMessageTarget = target;
			item.SendMessageOnClickMethodName = method ?? "";
			return item;
		}

		// A sprite whose collection holds these names, showing the first.
		static tk2dSprite Sprite(GameObject go, params string[] names)
		{
			tk2dSprite sprite = go.AddComponent<tk2dSprite>();
			sprite.Collection.spriteNames.AddRange(names);
			return sprite;
		}

		// A new object under parent, or a root.
		static GameObject Make(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent;
			return go;
		}
	}
}
