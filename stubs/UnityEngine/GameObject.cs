// Stands in for UnityEngine.GameObject, Component, Behaviour and Transform (a simple TRS hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		internal bool template; // a prefab from Resources: not in the scene, gets no messages

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			if (register) { var t = new Transform(); t.gameObject = this; components.Add(t); Engine.Register(this); }
		}

		/// <summary>
		/// If this GameObject was built with register false and no Transform was added first,
		/// components[0] is missing or not a Transform, and this throws. In Unity every GameObject
		/// always has a Transform.
		/// </summary>
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		internal bool activeInHierarchy
		{
			get { for (Transform t = transform; t != null; t = t.parentValue) if (!t.gameObject.activeSelfValue) return false; return !template; }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value || destroyed) return;
			activeSelfValue = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		internal Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			// As Unity's serializer does: public array and list fields of serializable elements start empty, not null.
			foreach (var f in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
			{
				Type e = f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 ? f.FieldType.GetElementType()
					: f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : null;
				if (e != null && f.GetValue(c) == null && !f.IsInitOnly && !f.IsNotSerialized
					&& (e.IsSerializable || typeof(Object).IsAssignableFrom(e) || e.Namespace == "UnityEngine"))
					f.SetValue(c, Activator.CreateInstance(f.FieldType, 0));
			}
			components.Add(c);
			if (c is Behaviour b) Engine.Refresh(b);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }

		// Unity's default leaves out inactive objects.
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(transform, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (var c in t.gameObject.components) if (c is T x && !c.destroyed) list.Add(x);
			foreach (var ch in t.children) Collect(ch, list);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		internal bool awoken, live, started; // Awake ran; OnEnable ran and OnDisable not yet; Start ran
		public bool enabled
		{
			get { return enabledValue; }
			set { if (enabledValue == value) return; enabledValue = value; Engine.Refresh(this); }
		}
		internal virtual void OnEngineEnable() { }
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos, localScl = Vector3.one, localEuler;
		Quaternion localRot = Quaternion.identity;

		internal Transform() { }
		internal void CopyLocal(Transform t) { localPos = t.localPos; localScl = t.localScl; localRot = t.localRot; localEuler = t.localEuler; }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; localEuler = value.ToEuler(); } }
		public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; localRot = Quaternion.FromEuler(value); } }

		internal Vector3 lossyScale
		{
			// This is a plain product of the local scales up the parent chain, with rotation
			// ignored. Unity's lossyScale also takes parent rotation into account.
			get { var s = localScl; return parentValue == null ? s : Vector3.Scale(parentValue.lossyScale, s); }
		}

		// World position = parent's world position + parent's world scale * local position (rotation left out).
		public Vector3 position
		{
			get { return parentValue == null ? localPos : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPos); }
			set
			{
				if (parentValue == null) { localPos = value; return; }
				Vector3 p = parentValue.position, s = parentValue.lossyScale;
				localPos = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		// Setting the parent keeps the world position and scale, as Unity does.
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				if (value == parentValue) return;
				for (var t = value; t != null; t = t.parentValue) if (t == this) return;
				Vector3 pos = position, scale = lossyScale;
				SetParentRaw(value);
				position = pos;
				if (value != null) { var s = value.lossyScale; scale = new Vector3(Div(scale.x, s.x), Div(scale.y, s.y), Div(scale.z, s.z)); }
				localScl = scale;
				Engine.Refresh(gameObject);
			}
		}
		internal void SetParentRaw(Transform value)
		{
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = value;
			if (value != null) value.children.Add(this);
		}

		internal Transform root { get { var t = this; while (t.parentValue != null) t = t.parentValue; return t; } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Path of child names separated by '/'; inactive children are found too.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
