// Small working replacement of the iTween add-on: moves, rotates or scales an object's local value
// over frames, then sends oncomplete. A tween of the same kind replaces the running one, unless
// its arguments are the same: then it does not start again.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutBounce,
	}

	string kind;
	Hashtable args;
	Vector3 from, to;
	float elapsed;
	bool begun;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		foreach (var running in target.components.ToArray())
		{
			var tween = running as iTween;
			if (tween == null || tween.destroyed || tween.kind != kind) continue;
			if (Same(tween.args, args)) return;
			Destroy(tween);
		}
		var added = target.AddComponent<iTween>();
		added.kind = kind;
		added.args = args;
	}

	static bool Same(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry entry in a)
			if (!b.ContainsKey(entry.Key) || !Equals(entry.Value, b[entry.Key])) return false;
		return true;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float delay = Number("delay", 0);
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			from = Value();
			to = new Vector3(Number("x", from.x), Number("y", from.y), Number("z", from.z));
		}
		float time = Number("time", 1);
		float t = time > 0 ? Math.Min(1, (elapsed - delay) / time) : 1;
		// iTween's default ease is easeOutExpo. Here a missing or other easetype runs linearly.
		float eased = Equals(args["easetype"], EaseType.easeOutBounce) ? Bounce(t) : t;
		Set(new Vector3(from.x + (to.x - from.x) * eased, from.y + (to.y - from.y) * eased, from.z + (to.z - from.z) * eased));
		if (t < 1) return;
		Destroy(this);
		if (args["oncomplete"] != null) ((GameObject)(args["oncompletetarget"] ?? gameObject)).SendMessage((string)args["oncomplete"]);
	}

	float Number(string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	Vector3 Value()
	{
		if (kind == "move") return transform.localPosition;
		if (kind == "scale") return transform.localScale;
		return transform.localRotation.eulerAngles;
	}

	void Set(Vector3 value)
	{
		// iTween moves and rotates in world space unless islocal is set. This stub always writes
		// the local values and never reads islocal.
		if (kind == "move") transform.localPosition = value;
		else if (kind == "scale") transform.localScale = value;
		else transform.localRotation.eulerAngles = value;
	}

	static float Bounce(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}
}
