// Stands in for LeanTween: tweens of a GameObject's transform, run frame by frame by the "~LeanTween" object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens of transforms are kept in one static list and advanced every frame by a hidden runner
/// object. The curve types are a subset of LeanTween's, which also has quad, cubic, elastic and
/// other curves.
/// </summary>
public enum LeanTweenType
{
	linear, easeInQuart, easeOutQuart, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo,
	easeInBack, easeOutBack, easeOutBounce, easeInOutBounce, easeSpring
}

public class LeanTween : MonoBehaviour
{
	internal enum Kind { Move, MoveX, MoveY, MoveLocal, MoveLocalX, MoveLocalY, MoveLocalZ, Path, PathLocal, RotateAround, RotateAroundLocal, RotateX, RotateY, RotateZ, Scale }

	/// <summary>
	/// This list has no size limit, unlike LeanTween's fixed pool of tween slots, whose size is set
	/// by LeanTween.init.
	/// </summary>
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween runner;
	float lastRealTime;

	static LTDescr Push(GameObject go, Kind kind, Vector3 to, float time)
	{
		if (runner == null || runner.gameObject == null)
		{
			tweens.Clear();   // a new runner means a new world (the engine was started again)
			var g = new GameObject("~LeanTween");
			DontDestroyOnLoad(g);
			runner = g.AddComponent<LeanTween>();
		}
		var d = new LTDescr(go.transform, kind, to, time);
		tweens.Add(d);
		return d;
	}

	void Awake()
	{
		lastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup, realDelta = now - lastRealTime;
		lastRealTime = now;
		foreach (var d in tweens.ToArray())
		{
			if (d.done) continue;
			if (d.trans == null) { d.done = true; tweens.Remove(d); continue; }   // its object was destroyed
			if (!d.Update(d.useEstimatedTime ? realDelta : Time.deltaTime)) continue;
			d.done = true;
			tweens.Remove(d);
			if (d.onComplete != null) d.onComplete();
		}
	}

	public static void cancel(GameObject gameObject)
	{
		Transform t = gameObject.transform;
		foreach (var d in tweens) if (ReferenceEquals(d.trans, t)) d.done = true;
		tweens.RemoveAll(d => d.done);
	}

	public static bool isTweening(GameObject gameObject)
	{
		Transform t = gameObject.transform;
		return tweens.Exists(d => ReferenceEquals(d.trans, t) && !d.done);
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Push(gameObject, Kind.Move, to, time); }
	public static LTDescr moveX(GameObject gameObject, float to, float time) { return Push(gameObject, Kind.MoveX, new Vector3(to, 0, 0), time); }
	public static LTDescr moveY(GameObject gameObject, float to, float time) { return Push(gameObject, Kind.MoveY, new Vector3(0, to, 0), time); }
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Push(gameObject, Kind.MoveLocal, to, time); }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Push(gameObject, Kind.MoveLocalX, new Vector3(to, 0, 0), time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Push(gameObject, Kind.MoveLocalY, new Vector3(0, to, 0), time); }
	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return Push(gameObject, Kind.MoveLocalZ, new Vector3(0, 0, to), time); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Push(gameObject, Kind.Scale, to, time); }
	public static LTDescr rotateX(GameObject gameObject, float to, float time) { return Push(gameObject, Kind.RotateX, new Vector3(to, 0, 0), time); }
	public static LTDescr rotateY(GameObject gameObject, float to, float time) { return Push(gameObject, Kind.RotateY, new Vector3(0, to, 0), time); }
	public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Push(gameObject, Kind.RotateZ, new Vector3(0, 0, to), time); }

	// Bezier paths: groups of four points (start, control near the end, control near the start, end), as LeanTween takes them.
	public static LTDescr move(GameObject gameObject, Vector3[] path, float time) { var d = Push(gameObject, Kind.Path, Vector3.one, time); d.path = path; return d; }
	public static LTDescr moveLocal(GameObject gameObject, Vector3[] path, float time) { var d = Push(gameObject, Kind.PathLocal, Vector3.one, time); d.path = path; return d; }

	// Turns by `add` degrees about an axis through the object's pivot: a parent-space axis, or the object's own.
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time) { var d = Push(gameObject, Kind.RotateAround, new Vector3(add, 0, 0), time); d.axis = axis; return d; }
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time) { var d = Push(gameObject, Kind.RotateAroundLocal, new Vector3(add, 0, 0), time); d.axis = axis; return d; }
}
