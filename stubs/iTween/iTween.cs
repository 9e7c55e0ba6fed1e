// Stand-in for iTween: MoveTo/ScaleTo tweens from a Hashtable of options, moved by the player loop, and MoveUpdate.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
	public enum EaseType
	{
		linear,
		easeOutCubic,
	}

	// The tweens iTween started (LeanTween runs them); finished and replaced ones are marked removed.
	private static readonly List<LTDescr> _tweens = new List<LTDescr>();

	/// <summary>Pairs of key, value into a Hashtable (keys lower-cased, as iTween reads them).</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		}
		return table;
	}

	/// <summary>Moves to "position" (local when "islocal") over "time", with an "easetype".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		bool isLocal = args["islocal"] is bool && (bool)args["islocal"];
		Start(isLocal ? LTDescr.Kind.MoveLocal : LTDescr.Kind.Move, target, (Vector3)args["position"], args);
	}

	/// <summary>Scales to "scale" (a number, the same on each axis), with MoveTo's options.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Start(LTDescr.Kind.Scale, target, Vector3.one * GetFloat(args, "scale", 1f), args);
	}

	/// <summary>Each frame: moves a share Time.deltaTime / (0.05 * "time") of the way to "position".</summary>
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		float time = GetFloat(args, "time", 1f);
		float share = time <= 0f ? 1f : Mathf.Clamp01(Time.deltaTime / (time * 0.05f));
		target.transform.position = Vector3.Lerp(target.transform.position, (Vector3)args["position"], share);
	}

	static void Start(LTDescr.Kind kind, GameObject target, Vector3 to, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		// A new move (or scale) of an object replaces its running one.
		foreach (LTDescr running in _tweens)
		{
			if ((object)running.gameObject == target && (running.kind == LTDescr.Kind.Scale) == (kind == LTDescr.Kind.Scale))
			{
				LeanTween.Remove(running);
			}
		}
		_tweens.RemoveAll(t => t.removed);
		LTDescr tween = LeanTween.Add(kind, target, to, GetFloat(args, "time", 1f));
		// iTween's ease names are LeanTween's; linear when none is given.
		object ease = args["easetype"];
		tween.easeType = ease is EaseType ? (LeanTweenType)Enum.Parse(typeof(LeanTweenType), ease.ToString()) : LeanTweenType.linear;
		_tweens.Add(tween);
	}

	static float GetFloat(Hashtable args, string key, float fallback)
	{
		object value = args[key];
		return value == null ? fallback : Convert.ToSingle(value);
	}
}
