// Stands in for GameObject.SendMessage, as tk2d's buttons, the colour picker and the phone's UnitySendMessage use it.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

internal static class Messages
{
	// The named method on the runtime type (most-derived first) taking no parameter, or one that accepts arg.
	internal static MethodInfo Find(Type type, string methodName, object arg)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(mi => mi.Name == methodName && Fits(mi.GetParameters(), arg));
			if (m != null) return m;
		}
		return null;
	}

	static bool Fits(ParameterInfo[] ps, object arg)
	{
		return ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)));
	}

	// Calls the method on every MonoBehaviour of go that has it; false when none has. Inactive objects get nothing.
	internal static bool Send(GameObject go, string methodName, object arg)
	{
		bool found = false;
		if (!go.activeInHierarchy) return false;
		foreach (var c in go.components.ToList())
		{
			if (c.destroyed || !(c is MonoBehaviour)) continue;
			MethodInfo m = Find(c.GetType(), methodName, arg);
			if (m == null) continue;
			found = true;
			try
			{
				// As Unity's SendMessage, a method that returns IEnumerator runs as a coroutine.
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
		}
		return found;
	}
}
