// iTween replacement (the global iTween class): each call adds a tween to its object that waits
// "delay" seconds, runs for "time" seconds with linear easing, then sends "oncomplete". Written
// from the scripts' calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static GameObject fade;

	Hashtable args;
	Func<Action<float>> make;
	Action<float> apply;
	float delay, time, elapsed;
	bool started;

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	// "amount", or the "x", "y" and "z" keys one by one.
	static Vector3 Amount(Hashtable args)
	{
		if (args.Contains("amount")) return (Vector3)args["amount"];
		return new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
	}

	// The tween reads its start values once its delay is over.
	static void Add(GameObject target, Hashtable args, Func<Action<float>> make)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.delay = Number(args, "delay", 0);
		tween.time = Number(args, "time", 1);
		tween.make = make;
	}

	public virtual void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started) { started = true; apply = make(); }
		// Easing is always linear here and any "easetype" key is ignored, unlike iTween, whose
		// default ease is easeOutExpo.
		float t = time <= 0 ? 1 : Math.Min((elapsed - delay) / time, 1);
		if (Equals(args["looptype"], "pingpong"))
		{
			float cycle = time <= 0 ? 0 : ((elapsed - delay) / time) % 2;
			apply(cycle <= 1 ? cycle : 2 - cycle);
			return;
		}
		apply(t);
		if (t < 1) return;
		Destroy(this);
		if (args.Contains("oncomplete"))
		{
			var target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
		}
	}

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		// An odd final argument is dropped without a message, unlike iTween's Hash, which logs an
		// error and returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Add(target, Hash("time", time), () => {
			Vector3 from = target.transform.position;
			return t => target.transform.position = Vector3.Lerp(from, position, t);
		});
	}

	public static void MoveFrom(GameObject target, Vector3 position, float time)
	{
		Vector3 to = target.transform.position;
		target.transform.position = position;
		Add(target, Hash("time", time), () => t => target.transform.position = Vector3.Lerp(position, to, t));
	}

	// Moves by the amount, along the object's own axes unless "space" is "world".
	public static void MoveAdd(GameObject target, Hashtable args)
	{
		Add(target, args, () => {
			Vector3 from = target.transform.position, by = Amount(args);
			if (!Equals(args["space"], "world")) by = target.transform.TransformDirection(by);
			return t => target.transform.position = from + by * t;
		});
	}

	// Turns by degrees about the object's own axes.
	public static void RotateAdd(GameObject target, Hashtable args) { Turn(target, args, Amount(args)); }

	// Turns by whole turns (1 is 360 degrees).
	public static void RotateBy(GameObject target, Hashtable args) { Turn(target, args, Amount(args) * 360); }

	static void Turn(GameObject target, Hashtable args, Vector3 degrees)
	{
		Add(target, args, () => {
			float done = 0;
			return t => { target.transform.Rotate(degrees * (t - done)); done = t; };
		});
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Add(target, args, () => {
			Vector3 from = target.transform.localPosition, amount = Amount(args);
			return t => target.transform.localPosition = t >= 1 ? from : from + Vector3.Scale(amount, Jitter()) * (1 - t);
		});
	}

	public static void ShakeRotation(GameObject target, Hashtable args)
	{
		Add(target, args, () => {
			Quaternion from = target.transform.localRotation;
			Vector3 amount = Amount(args);
			return t => target.transform.localRotation = t >= 1 ? from : from * Quaternion.Euler(Vector3.Scale(amount, Jitter()) * (1 - t));
		});
	}

	static Vector3 Jitter() { return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)); }

	// Fades the alpha ("a") of the object's GUITexture.
	public static void ColorTo(GameObject target, Hashtable args)
	{
		// Only the "a" key is read; iTween's ColorTo also takes "color", "r", "g" and "b".
		Add(target, args, () => Alpha(target, Number(args, "a", 1)));
	}

	static Action<float> Alpha(GameObject target, float to) { return Alpha(target, target.GetComponent<GUITexture>().color.a, to); }

	static Action<float> Alpha(GameObject target, float from, float to)
	{
		var texture = target.GetComponent<GUITexture>();
		Color c = texture.color;
		return t => texture.color = new Color(c.r, c.g, c.b, from + (to - from) * t);
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		Add(target, args, () => {
			float from = target.audio.volume, to = Number(args, "volume", 1);
			return t => target.audio.volume = from + (to - from) * t;
		});
	}

	// One full-screen fade texture, clear until a fade darkens it.
	public static void CameraFadeAdd()
	{
		if (fade) return;
		fade = new GameObject("iTween Camera Fade");
		fade.AddComponent<GUITexture>().color = new Color(0, 0, 0, 0);
	}

	public static void CameraFadeDepth(int depth)
	{
		if (!fade) return;
		Vector3 p = fade.transform.position;
		fade.transform.position = new Vector3(p.x, p.y, depth);
	}

	public static void CameraFadeTo(Hashtable args)
	{
		if (fade) Add(fade, args, () => Alpha(fade, Number(args, "amount", 1)));
	}

	public static void CameraFadeFrom(Hashtable args)
	{
		if (fade) Add(fade, args, () => Alpha(fade, Number(args, "amount", 1), fade.GetComponent<GUITexture>().color.a));
	}
}
