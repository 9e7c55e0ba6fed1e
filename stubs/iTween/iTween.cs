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

	/// <summary>The ease when a hash names none.</summary>
	public const EaseType DefaultEase = EaseType.linear;

	enum Kind
	{
		Move,
		Scale,
	}

	sealed class Job
	{
		public Kind kind;
		public GameObject gameObject;
		public Hashtable args;
		public bool isLocal;
		public bool realTime;
		public Vector3 from;
		public Vector3 to;
		public float time;
		public float delay;
		public float passed;
		public bool started;
		public bool removed;
		public LeanTweenType ease;
	}

	private static readonly List<Job> _jobs = new List<Job>();

	static iTween()
	{
		Host.TweenStep += Update;
		Host.Resetting += Clear;
	}

	/// <summary>Pairs of key, value into a Hashtable (keys lower-cased, as iTween reads them).</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: an odd number of arguments; the last one is ignored.");
		}
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[Key(args[i])] = args[i + 1];
		}
		return table;
	}

	/// <summary>Moves to "position" over "time" or at "speed", with delay, easetype, islocal and oncomplete options.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Start(Kind.Move, target, args);
	}

	/// <summary>Scales to "scale" (Vector3, Transform or number), with MoveTo's options.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Start(Kind.Scale, target, args);
	}

	/// <summary>Each frame: moves a share Time.deltaTime / (0.05 * "time") of the way to "position".</summary>
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		args = Lower(args);
		bool isLocal = GetBool(args, "islocal", false);
		Transform trans = target.transform;
		Vector3 current = isLocal ? trans.localPosition : trans.position;
		Vector3 goal = TargetVector(args, "position", current, isLocal, false);
		float time = GetFloat(args, "time", 1f);
		float dt = GetBool(args, "ignoretimescale", false) ? Time.unscaledDeltaTime : Time.deltaTime;
		float share = time <= 0f ? 1f : Mathf.Clamp01(dt / (time * 0.05f));
		Vector3 next = Vector3.Lerp(current, goal, share);
		if (isLocal)
		{
			trans.localPosition = next;
		}
		else
		{
			trans.position = next;
		}
	}

	static void Start(Kind kind, GameObject target, Hashtable args)
	{
		if (target == null)
		{
			return;
		}
		foreach (Job running in _jobs.ToArray())
		{
			if ((object)running.gameObject == (object)target && running.kind == kind)
			{
				Remove(running);
			}
		}
		args = Lower(args);
		Job job = new Job();
		job.kind = kind;
		job.gameObject = target;
		job.args = args;
		job.isLocal = kind == Kind.Scale || GetBool(args, "islocal", false);
		job.realTime = GetBool(args, "ignoretimescale", false);
		job.time = GetFloat(args, "time", 1f);
		job.delay = GetFloat(args, "delay", 0f);
		job.ease = ToLeanTweenType(GetEase(args));
		_jobs.Add(job);
	}

	static void Begin(Job job)
	{
		job.started = true;
		Transform trans = job.gameObject.transform;
		if (job.kind == Kind.Scale)
		{
			job.from = trans.localScale;
			job.to = TargetVector(job.args, "scale", job.from, true, true);
		}
		else
		{
			job.from = job.isLocal ? trans.localPosition : trans.position;
			job.to = TargetVector(job.args, "position", job.from, job.isLocal, false);
		}
		if (job.args.ContainsKey("speed"))
		{
			float speed = GetFloat(job.args, "speed", 0f);
			job.time = speed > 0f ? Vector3.Distance(job.from, job.to) / speed : 0f;
		}
	}

	static void Update()
	{
		if (_jobs.Count == 0)
		{
			return;
		}
		foreach (Job job in _jobs.ToArray())
		{
			if (job.removed)
			{
				continue;
			}
			if (job.gameObject == null)
			{
				Remove(job);
				continue;
			}
			float dt = job.realTime ? Time.unscaledDeltaTime : Time.deltaTime;
			if (job.delay > 0f)
			{
				job.delay -= dt;
				if (job.delay > 0f)
				{
					continue;
				}
				dt = -job.delay;
				job.delay = 0f;
			}
			if (!job.started)
			{
				Begin(job);
			}
			job.passed += dt;
			bool finished = job.time <= 0f || job.passed >= job.time;
			float ratio = finished ? 1f : job.passed / job.time;
			Vector3 value = Vector3.LerpUnclamped(job.from, job.to, LeanTweenEase.Apply(job.ease, ratio));
			Transform trans = job.gameObject.transform;
			if (job.kind == Kind.Scale)
			{
				trans.localScale = value;
			}
			else if (job.isLocal)
			{
				trans.localPosition = value;
			}
			else
			{
				trans.position = value;
			}
			if (finished)
			{
				Remove(job);
				Complete(job);
			}
		}
	}

	static void Complete(Job job)
	{
		string method = job.args["oncomplete"] as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject receiver = job.args["oncompletetarget"] as GameObject;
		if ((object)receiver == null)
		{
			receiver = job.gameObject;
		}
		if (receiver == null)
		{
			return;
		}
		if (job.args.ContainsKey("oncompleteparams"))
		{
			receiver.SendMessage(method, job.args["oncompleteparams"]);
		}
		else
		{
			receiver.SendMessage(method);
		}
	}

	static void Remove(Job job)
	{
		job.removed = true;
		_jobs.Remove(job);
	}

	static void Clear()
	{
		foreach (Job job in _jobs)
		{
			job.removed = true;
		}
		_jobs.Clear();
	}

	static string Key(object key)
	{
		return key == null ? "" : key.ToString().ToLowerInvariant();
	}

	static Hashtable Lower(Hashtable args)
	{
		Hashtable table = new Hashtable();
		if (args != null)
		{
			foreach (DictionaryEntry entry in args)
			{
				table[Key(entry.Key)] = entry.Value;
			}
		}
		return table;
	}

	/// <summary>The target from `key` (Vector3, Vector2, Transform, or a number when `numberIsUniform`), then "x"/"y"/"z" override.</summary>
	static Vector3 TargetVector(Hashtable args, string key, Vector3 current, bool isLocal, bool numberIsUniform)
	{
		Vector3 result = current;
		object value = args[key];
		if (value is Vector3)
		{
			result = (Vector3)value;
		}
		else if (value is Vector2)
		{
			Vector2 v2 = (Vector2)value;
			result = new Vector3(v2.x, v2.y, current.z);
		}
		else if (value is Transform)
		{
			Transform other = (Transform)value;
			if (key == "scale")
			{
				result = other.localScale;
			}
			else
			{
				result = isLocal ? other.localPosition : other.position;
			}
		}
		else if (numberIsUniform && IsNumber(value))
		{
			float f = Convert.ToSingle(value);
			result = new Vector3(f, f, f);
		}
		if (args.ContainsKey("x")) result.x = GetFloat(args, "x", result.x);
		if (args.ContainsKey("y")) result.y = GetFloat(args, "y", result.y);
		if (args.ContainsKey("z")) result.z = GetFloat(args, "z", result.z);
		return result;
	}

	static EaseType GetEase(Hashtable args)
	{
		object value = args["easetype"];
		if (value is EaseType)
		{
			return (EaseType)value;
		}
		EaseType parsed;
		if (value is string && Enum.TryParse((string)value, true, out parsed))
		{
			return parsed;
		}
		return DefaultEase;
	}

	static LeanTweenType ToLeanTweenType(EaseType ease)
	{
		LeanTweenType type;
		return Enum.TryParse(ease.ToString(), out type) ? type : LeanTweenType.linear;
	}

	static bool IsNumber(object value)
	{
		return value is float || value is double || value is int || value is long || value is decimal || value is short;
	}

	static float GetFloat(Hashtable args, string key, float fallback)
	{
		object value = args[key];
		return IsNumber(value) ? Convert.ToSingle(value) : fallback;
	}

	static bool GetBool(Hashtable args, string key, bool fallback)
	{
		object value = args[key];
		return value is bool ? (bool)value : fallback;
	}
}
