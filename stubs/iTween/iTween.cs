// Stand-in for the iTween plug-in: moves, scales, rotates and shakes a GameObject over simulated time,
// linearly (no easing curves), after "delay", repeating with "looptype" loop, and at the end sends
// "oncomplete" to the scripts of "oncompletetarget" (else of the moved object).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutElastic, easeInSine, easeOutElastic, easeOutSine, linear }

	public enum LoopType { loop }

	enum Kind { MoveTo, MoveBy, ScaleTo, RotateTo, RotateBy, ShakePosition, ShakeScale }

	Kind kind;
	Hashtable args;
	float elapsed, duration, delay;
	bool begun;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition); }
	public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeScale); }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		// A "speed" key is ignored here, unlike iTween, which takes it in place of "time".
		tween.duration = Number(args, "time", 1f);
		tween.delay = Number(args, "delay", 0f);
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Current()
	{
		switch (kind)
		{
			case Kind.MoveTo:
			case Kind.MoveBy:
			case Kind.ShakePosition:
				return transform.position;
			case Kind.RotateTo:
			case Kind.RotateBy:
				return transform.eulerAngles;
			default:
				return transform.localScale;
		}
	}

	void Apply(Vector3 value)
	{
		switch (kind)
		{
			case Kind.MoveTo:
			case Kind.MoveBy:
			case Kind.ShakePosition:
				transform.position = value;
				break;
			case Kind.RotateTo:
			case Kind.RotateBy:
				transform.eulerAngles = value;
				break;
			default:
				transform.localScale = value;
				break;
		}
	}

	void Begin()
	{
		from = Current();
		bool by = kind == Kind.MoveBy || kind == Kind.RotateBy;
		// Only "x", "y" and "z" are read, while iTween also accepts a "position", "scale",
		// "rotation" or "amount" value.
		to = new Vector3(Number(args, "x", by ? 0f : from.x), Number(args, "y", by ? 0f : from.y), Number(args, "z", by ? 0f : from.z));
		// For RotateBy the offsets are added as degrees, while iTween counts them in whole turns
		// of 360 degrees.
		if (by)
			to = from + to;
		begun = true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!begun)
			Begin();
		float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
		if (kind == Kind.ShakePosition || kind == Kind.ShakeScale)
		{
			var amount = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f)) * (1f - t);
			Apply(t >= 1f ? from : from + new Vector3(amount.x * UnityEngine.Random.Range(-1f, 1f), amount.y * UnityEngine.Random.Range(-1f, 1f), amount.z * UnityEngine.Random.Range(-1f, 1f)));
		}
		else
			Apply(from + (to - from) * t);
		if (t < 1f)
			return;
		if (args.ContainsKey("looptype") && args["looptype"] is LoopType loop && loop == LoopType.loop)
		{
			elapsed = delay;
			Apply(from);
			return;
		}
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
		{
			var target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			foreach (var script in target.components.ToArray())
				if (script is MonoBehaviour m && !(script is iTween))
					Engine.Invoke(m, (string)args["oncomplete"]);
		}
	}
}
