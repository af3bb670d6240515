// Stands in for UnityEngine.Object, ScriptableObject and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : _name; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else _name = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal bool alive { get { return !destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		internal Object CloneRaw() { return (Object)MemberwiseClone(); }

		// Destroy happens at the end of the frame, DestroyImmediate now.
		public static void Destroy(Object obj) { if (obj != null) Engine.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child target marks its root to be kept instead. Unity warns that DontDestroyOnLoad
			// only works for root GameObjects and does nothing for a child.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, null, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, position, rotation); }

		public static Object FindObjectOfType(Type type) { return Engine.FindLive(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindLive(typeof(T)).Cast<T>().ToArray(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { var o = (T)Activator.CreateInstance(typeof(T), true); o.name = ""; return o; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class HideInInspector : Attribute { }
}
