// Stand-in for the iTween tweening library: MoveTo/MoveBy/RotateBy move an object over the engine's frames with the named ease and loop; FloatUpdate, Hash, Stop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One running tween, a component on the object it moves. It waits "delay" seconds, then runs for "time" seconds
/// (or distance / "speed"), and removes itself at the end unless it loops ("loop" restarts, "pingPong" goes back).
/// A new tween of the same kind on an object replaces the running one.
/// </summary>
public class iTween : MonoBehaviour
{
	enum Kind { Move, Rotate }

	Kind kind;
	Vector3[] points;          // positions (Move) or local Euler angles (Rotate) to pass through
	float[] lengths;           // running length along the points
	float duration, delay, elapsed;
	string easeType, loopType;
	bool reverse;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>Moves towards current + target at the rate speed (1 = instantly), once per frame.</summary>
	public static float FloatUpdate(float currentValue, float targetValue, float speed)
	{
		return currentValue + (targetValue - currentValue) * speed * Time.deltaTime;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 start = target.transform.position;
		List<Vector3> path = new List<Vector3>();
		path.Add(start);
		if (args.Contains("path"))
		{
			foreach (object p in (IEnumerable)args["path"])
			{
				path.Add(ToPosition(p));
			}
		}
		else if (args.Contains("position"))
		{
			path.Add(ToPosition(args["position"]));
		}
		else
		{
			path.Add(new Vector3(Get(args, "x", start.x), Get(args, "y", start.y), Get(args, "z", start.z)));
		}
		Launch(target, Kind.Move, path.ToArray(), args);
	}

	public static void MoveBy(GameObject target, Vector3 amount, float time)
	{
		MoveBy(target, Hash("amount", amount, "time", time));
	}

	/// <summary>The amount is in the object's own axes.</summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Vector3 amount = Amount(args);
		Vector3 start = target.transform.position;
		Launch(target, Kind.Move, new Vector3[] { start, start + target.transform.rotation * amount }, args);
	}

	public static void RotateBy(GameObject target, Vector3 amount, float time)
	{
		RotateBy(target, Hash("amount", amount, "time", time));
	}

	/// <summary>The amount counts whole turns: 0.25 on z is a quarter turn about z.</summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Vector3 start = target.transform.localEulerAngles;
		Launch(target, Kind.Rotate, new Vector3[] { start, start + Amount(args) * 360f }, args);
	}

	/// <summary>Stops every tween on the object, where it stands.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			Destroy(tween);
		}
	}

	/// <summary>Stops every tween in the scene.</summary>
	public static void Stop()
	{
		foreach (iTween tween in FindObjectsOfType<iTween>())
		{
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Kind kind, Vector3[] points, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.kind == kind)
			{
				Destroy(running);
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.points = points;
		tween.lengths = new float[points.Length];
		for (int i = 1; i < points.Length; i++)
		{
			tween.lengths[i] = tween.lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
		}
		float total = tween.lengths[points.Length - 1];
		if (args.Contains("speed"))
		{
			tween.duration = total / Mathf.Max(Get(args, "speed", 1f), 0.0001f);
		}
		else
		{
			tween.duration = Get(args, "time", 1f);
		}
		tween.delay = Get(args, "delay", 0f);
		tween.easeType = args.Contains("easeType") ? args["easeType"].ToString() : "easeOutExpo";
		if (Array.IndexOf(EaseNames, tween.easeType) < 0)
		{
			Debug.LogWarning("iTween: ease type '" + tween.easeType + "' is not known here; moving linearly.");
		}
		tween.loopType = args.Contains("loopType") ? args["loopType"].ToString() : "none";
	}

	void Update()
	{
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			return;
		}

		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(Ease(easeType, reverse ? 1f - t : t));
		if (t < 1f)
		{
			return;
		}

		if (loopType == "loop")
		{
			elapsed = 0f;
		}
		else if (loopType == "pingPong")
		{
			elapsed = 0f;
			reverse = !reverse;
		}
		else
		{
			Destroy(this);
		}
	}

	/// <summary>Puts the object at fraction f of the way along its points (f may leave 0..1 for easings that overshoot).</summary>
	void Apply(float f)
	{
		float total = lengths[lengths.Length - 1];
		float at = f * total;
		int i = 1;
		while (i < points.Length - 1 && lengths[i] < at)
		{
			i++;
		}
		float segment = lengths[i] - lengths[i - 1];
		Vector3 value = segment <= 0f ? points[i] : points[i - 1] + (points[i] - points[i - 1]) * ((at - lengths[i - 1]) / segment);
		if (kind == Kind.Move)
		{
			transform.position = value;
		}
		else
		{
			transform.localEulerAngles = value;
		}
	}

	static readonly string[] EaseNames = { "linear", "easeInExpo", "easeOutExpo", "easeInOutExpo", "easeInOutBack" };

	static float Ease(string name, float t)
	{
		switch (name)
		{
			case "linear":
				return t;
			case "easeInExpo":
				return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case "easeOutExpo":
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case "easeInOutExpo":
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? 0.5f * Mathf.Pow(2f, 10f * (2f * t - 1f)) : 0.5f * (2f - Mathf.Pow(2f, -10f * (2f * t - 1f)));
			case "easeInOutBack":
				const float s = 1.70158f * 1.525f;
				float u = t * 2f;
				if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
				u -= 2f;
				return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
			default:
				return t;
		}
	}

	static Vector3 ToPosition(object value)
	{
		Transform t = value as Transform;
		return t != null ? t.position : (Vector3)value;
	}

	static Vector3 Amount(Hashtable args)
	{
		Vector3 amount = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
		amount.x = Get(args, "x", amount.x);
		amount.y = Get(args, "y", amount.y);
		amount.z = Get(args, "z", amount.z);
		return amount;
	}

	static float Get(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}
}
