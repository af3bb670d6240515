// Stands in for LeanTween's LTDescr: one tween, its options (chained setters) and its frame step.
using System;
using UnityEngine;

/// <summary>
/// One tween: the chained setters store its options and return it, and LeanTween's runner calls
/// Update each frame. Update uses up the delay, reads the start values once, eases the share of
/// time done, places the transform, then reverses, restarts or ends the tween. It has only a few of
/// LeanTween's setters, kinds and curves.
/// </summary>
public class LTDescr
{
	enum Loop { Once, Clamp, PingPong }

	public Action onComplete;

	internal Transform trans;
	internal bool done, useEstimatedTime;
	internal Vector3[] path;
	internal Vector3 axis;
	readonly LeanTween.Kind kind;
	Vector3 from, to;
	Quaternion origRotation;
	readonly float time;
	float passed, delay, direction = 1;
	int loopCount;
	Loop loop;
	LeanTweenType ease = LeanTweenType.linear;
	bool started, orientToPath;

	internal LTDescr(Transform trans, LeanTween.Kind kind, Vector3 to, float time)
	{
		this.trans = trans; this.kind = kind; this.to = to; this.time = time;
	}

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setUseEstimatedTime(bool useEstimatedTime) { this.useEstimatedTime = useEstimatedTime; return this; }
	public LTDescr setOrientToPath(bool doesOrient) { orientToPath = doesOrient; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	// A loop count counts legs: a ping-pong there and back is two. -1 loops until cancelled.
	public LTDescr setLoopCount(int loopCount) { this.loopCount = loopCount; return this; }
	public LTDescr setLoopPingPong() { loop = Loop.PingPong; if (loopCount == 0) loopCount = -1; return this; }
	public LTDescr setLoopClamp() { loop = Loop.Clamp; if (loopCount == 0) loopCount = -1; return this; }
	public LTDescr setRepeat(int repeat)
	{
		loopCount = repeat;
		if (loop == Loop.Once && (repeat > 1 || repeat < 0)) loop = Loop.Clamp;
		return this;
	}

	// Advances by dt seconds and places the object; true when the tween has ended.
	internal bool Update(float dt)
	{
		if (delay > 0) { delay -= dt; return false; }
		if (!started) { started = true; Begin(); }
		passed += dt * direction;
		bool end = direction > 0 ? passed >= time : passed <= 0;
		passed = Math.Clamp(passed, 0, time);
		Apply(Ease(ease, time > 0 ? passed / time : (direction > 0 ? 1 : 0)));
		if (!end) return false;
		if (loop == Loop.Once || loopCount == 1) return true;
		if (loopCount > 1) loopCount--;
		if (loop == Loop.PingPong) direction = -direction; else passed = 0;
		return false;
	}

	// The start values are read when the tween starts moving (after its delay), as LeanTween does.
	void Begin()
	{
		Vector3 e = trans.localEulerAngles;
		switch (kind)
		{
			case LeanTween.Kind.Move: case LeanTween.Kind.MoveX: case LeanTween.Kind.MoveY: from = trans.position; break;
			case LeanTween.Kind.MoveLocal: case LeanTween.Kind.MoveLocalX: case LeanTween.Kind.MoveLocalY: case LeanTween.Kind.MoveLocalZ: from = trans.localPosition; break;
			case LeanTween.Kind.Scale: from = trans.localScale; break;
			case LeanTween.Kind.RotateX: from = e; to.x = ClosestRot(e.x, to.x); break;
			case LeanTween.Kind.RotateY: from = e; to.y = ClosestRot(e.y, to.y); break;
			case LeanTween.Kind.RotateZ: from = e; to.z = ClosestRot(e.z, to.z); break;
			case LeanTween.Kind.RotateAround: case LeanTween.Kind.RotateAroundLocal: origRotation = trans.localRotation; break;
			default: from = Vector3.zero; break;
		}
	}

	void Apply(float r)
	{
		Vector3 v = new Vector3(from.x + (to.x - from.x) * r, from.y + (to.y - from.y) * r, from.z + (to.z - from.z) * r);
		Vector3 p = trans.position, lp = trans.localPosition, e = trans.localEulerAngles;
		switch (kind)
		{
			case LeanTween.Kind.Move: trans.position = v; break;
			case LeanTween.Kind.MoveX: p.x = v.x; trans.position = p; break;
			case LeanTween.Kind.MoveY: p.y = v.y; trans.position = p; break;
			case LeanTween.Kind.MoveLocal: trans.localPosition = v; break;
			case LeanTween.Kind.MoveLocalX: lp.x = v.x; trans.localPosition = lp; break;
			case LeanTween.Kind.MoveLocalY: lp.y = v.y; trans.localPosition = lp; break;
			case LeanTween.Kind.MoveLocalZ: lp.z = v.z; trans.localPosition = lp; break;
			case LeanTween.Kind.Scale: trans.localScale = v; break;
			case LeanTween.Kind.RotateX: e.x = v.x; trans.localEulerAngles = e; break;
			case LeanTween.Kind.RotateY: e.y = v.y; trans.localEulerAngles = e; break;
			case LeanTween.Kind.RotateZ: e.z = v.z; trans.localEulerAngles = e; break;
			case LeanTween.Kind.RotateAround: trans.localRotation = Mul(AngleAxis(v.x, axis), origRotation); break;
			case LeanTween.Kind.RotateAroundLocal: trans.localRotation = Mul(origRotation, AngleAxis(v.x, axis)); break;
			case LeanTween.Kind.Path: case LeanTween.Kind.PathLocal:
				Vector3 at = PathPoint(r);
				if (kind == LeanTween.Kind.Path) trans.position = at; else trans.localPosition = at;
				if (orientToPath) Face(PathPoint(r + 0.001f), at);
				break;
		}
	}

	// Each group of four points is one cubic bezier; the groups share the path's time equally.
	Vector3 PathPoint(float r)
	{
		// LeanTween instead gives each bezier a share of the time by its length, so on this stub's
		// paths the longer segments go by faster.
		int n = path.Length / 4;
		if (r > 1) r = 1;
		int i = Math.Clamp((int)(r * n), 0, n - 1);
		float t = r * n - i, u = 1 - t;
		Vector3 a = path[4 * i], b = path[4 * i + 2], c = path[4 * i + 1], d = path[4 * i + 3];
		float ka = u * u * u, kb = 3 * u * u * t, kc = 3 * u * t * t, kd = t * t * t;
		return new Vector3(a.x * ka + b.x * kb + c.x * kc + d.x * kd, a.y * ka + b.y * kb + c.y * kc + d.y * kd, a.z * ka + b.z * kb + c.z * kc + d.z * kd);
	}

	// Turns the object's forward (z) axis toward the next point, keeping it upright.
	void Face(Vector3 next, Vector3 at)
	{
		float dx = next.x - at.x, dy = next.y - at.y, dz = next.z - at.z;
		if (dx == 0 && dy == 0 && dz == 0) return;
		double deg = 180 / Math.PI;
		trans.localEulerAngles = new Vector3((float)(-Math.Atan2(dy, Math.Sqrt(dx * dx + dz * dz)) * deg), (float)(Math.Atan2(dx, dz) * deg), 0);
	}

	static float ClosestRot(float from, float to)
	{
		float minusWhole = to - 360, plusWhole = to + 360;
		float toDiff = Math.Abs(to - from), minusDiff = Math.Abs(minusWhole - from), plusDiff = Math.Abs(plusWhole - from);
		if (toDiff < minusDiff && toDiff < plusDiff) return to;
		return minusDiff < plusDiff ? minusWhole : plusWhole;
	}

	static Quaternion AngleAxis(float degrees, Vector3 axis)
	{
		double len = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z), h = degrees * Math.PI / 360;
		float s = (float)(Math.Sin(h) / len);
		var q = new Quaternion();
		q.x = axis.x * s; q.y = axis.y * s; q.z = axis.z * s; q.w = (float)Math.Cos(h);
		return q;
	}

	static Quaternion Mul(Quaternion a, Quaternion b)
	{
		var q = new Quaternion();
		q.x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y;
		q.y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x;
		q.z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w;
		q.w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z;
		return q;
	}

	// Robert Penner's easing curves, as LeanTween uses them: the share of the way done at r (0..1).
	static float Ease(LeanTweenType type, float r)
	{
		const float s = 1.70158f;
		double pi = Math.PI;
		switch (type)
		{
			case LeanTweenType.easeInQuart: return r * r * r * r;
			case LeanTweenType.easeOutQuart: return 1 - (r - 1) * (r - 1) * (r - 1) * (r - 1);
			case LeanTweenType.easeOutSine: return (float)Math.Sin(r * pi / 2);
			case LeanTweenType.easeInOutSine: return (float)(-0.5 * (Math.Cos(pi * r) - 1));
			case LeanTweenType.easeInExpo: return r <= 0 ? 0 : (float)Math.Pow(2, 10 * (r - 1));
			case LeanTweenType.easeOutExpo: return r >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * r));
			case LeanTweenType.easeInBack: return r * r * ((s + 1) * r - s);
			case LeanTweenType.easeOutBack: r -= 1; return r * r * ((s + 1) * r + s) + 1;
			case LeanTweenType.easeOutBounce: return Bounce(r);
			case LeanTweenType.easeInOutBounce: return r < 0.5f ? (1 - Bounce(1 - 2 * r)) / 2 : (1 + Bounce(2 * r - 1)) / 2;
			case LeanTweenType.easeSpring:
				return (float)((Math.Sin(r * pi * (0.2 + 2.5 * r * r * r)) * Math.Pow(1 - r, 2.2) + r) * (1 + 1.2 * (1 - r)));
			default: return r;
		}
	}

	static float Bounce(float r)
	{
		const float k = 7.5625f, d = 2.75f;
		if (r < 1 / d) return k * r * r;
		if (r < 2 / d) { r -= 1.5f / d; return k * r * r + 0.75f; }
		if (r < 2.5f / d) { r -= 2.25f / d; return k * r * r + 0.9375f; }
		r -= 2.625f / d; return k * r * r + 0.984375f;
	}
}
