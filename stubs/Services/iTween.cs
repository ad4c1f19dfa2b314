// Stands in for the iTween tweening library: value tweens that report to their target by message, and the easing curves.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeOutCubic,
		easeOutElastic
	}

	private float from;
	private float to;
	private float time;
	private float delay;
	private EaseType easeType;
	private string onStart;
	private string onUpdate;
	private string onComplete;

	private float waited;
	private float running;
	private bool started;

	// "name", value, "name", value, ...
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	// Tweens a float from "from" to "to" over "time" seconds after "delay" seconds, sending
	// "onstart" once, "onupdate" with each value and "oncomplete" at the end to the target.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.easeType = ToEaseType(args["easetype"]);
		tween.onStart = args["onstart"] as string;
		tween.onUpdate = args["onupdate"] as string;
		tween.onComplete = args["oncomplete"] as string;
	}

	private static EaseType ToEaseType(object value)
	{
		if (value is EaseType)
			return (EaseType)value;
		EaseType parsed;
		if (value is string && Enum.TryParse((string)value, out parsed))
			return parsed;
		return EaseType.linear;
	}

	void Update()
	{
		if (!started)
		{
			if (waited < delay)
			{
				waited += Time.deltaTime;
				return;
			}
			started = true;
			if (onStart != null)
				gameObject.SendMessage(onStart);
		}

		running += Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(running / time) : 1f;
		if (onUpdate != null)
			gameObject.SendMessage(onUpdate, Ease(easeType, from, to, t));
		if (t >= 1f)
		{
			if (onComplete != null)
				gameObject.SendMessage(onComplete);
			Destroy(this);
		}
	}

	private static float Ease(EaseType type, float start, float end, float t)
	{
		switch (type)
		{
			case EaseType.easeOutQuad:
				return easeOutQuad(start, end, t);
			case EaseType.easeOutCubic:
				return easeOutCubic(start, end, t);
			case EaseType.easeOutElastic:
				return easeOutElastic(start, end, t);
			default:
				return start + (end - start) * t;
		}
	}

	private static float easeOutQuad(float start, float end, float value)
	{
		return start + (end - start) * value * (2f - value);
	}

	public static float easeOutCubic(float start, float end, float value)
	{
		value -= 1f;
		return start + (end - start) * (value * value * value + 1f);
	}

	// Overshoots and settles with a decaying swing of period 0.3.
	private static float easeOutElastic(float start, float end, float value)
	{
		if (value <= 0f)
			return start;
		if (value >= 1f)
			return end;
		const float period = 0.3f;
		float swing = (float)(Math.Pow(2, -10 * value) * Math.Sin((value - period / 4) * (2 * Math.PI) / period));
		return start + (end - start) * (swing + 1f);
	}
}
