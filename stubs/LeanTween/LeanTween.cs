// Stand-in for LeanTween's LeanTween: starts and cancels tweens; the player loop (Host.TweenStep) moves them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
	private static readonly List<LTDescr> _tweens = new List<LTDescr>();

	static LeanTween()
	{
		Host.TweenStep += Update;
		Host.Resetting += Clear;
	}

	public static void init(int maxSimultaneousTweens)
	{
	}

	/// <summary>Moves the object's world position to `to`.</summary>
	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Add(LTDescr.Kind.Move, gameObject, to, time);
	}

	/// <summary>Moves x and y to `to`; z stays where it is.</summary>
	public static LTDescr move(GameObject gameObject, Vector2 to, float time)
	{
		return move(gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Add(LTDescr.Kind.MoveLocal, gameObject, to, time);
	}

	/// <summary>Turns the object's local rotation to the euler angles `to`, each angle the short way.</summary>
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Add(LTDescr.Kind.RotateLocal, gameObject, to, time);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Add(LTDescr.Kind.Scale, gameObject, to, time);
	}

	/// <summary>A float from `from` to `to`, handed to setOnUpdate(Action&lt;float&gt;).</summary>
	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return Add(LTDescr.Kind.ValueFloat, gameObject, new Vector3(to, 0f, 0f), time).setFrom(from);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
	}

	/// <summary>A vector from `from` to `to`, handed to setOnUpdate(Action&lt;Vector3&gt;).</summary>
	public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time)
	{
		return Add(LTDescr.Kind.ValueVector3, gameObject, to, time).setFrom(from);
	}

	public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
	{
		LTDescr tween = Add(LTDescr.Kind.ValueColor, gameObject, Vector3.zero, time);
		tween.fromColor = from;
		tween.toColor = to;
		tween.hasFrom = true;
		return tween.setOnUpdate(callOnUpdate);
	}

	/// <summary>Stops every tween on the object, without calling onComplete.</summary>
	public static void cancel(GameObject gameObject)
	{
		for (int i = _tweens.Count - 1; i >= 0; i--)
		{
			LTDescr tween = _tweens[i];
			if ((object)tween.gameObject == (object)gameObject)
			{
				tween.removed = true;
				_tweens.RemoveAt(i);
			}
		}
	}

	/// <summary>Starts a tween on the loop (iTween's MoveTo/ScaleTo start theirs here too).</summary>
	internal static LTDescr Add(LTDescr.Kind kind, GameObject gameObject, Vector3 to, float time)
	{
		LTDescr tween = new LTDescr(kind, gameObject, time);
		tween.to = to;
		_tweens.Add(tween);
		return tween;
	}

	/// <summary>One frame: each tween started before this frame's step moves by its delta time.</summary>
	static void Update()
	{
		if (_tweens.Count == 0)
		{
			return;
		}
		float scaledDt = Time.deltaTime;
		float realDt = Time.unscaledDeltaTime;
		LTDescr[] running = _tweens.ToArray();
		foreach (LTDescr tween in running)
		{
			if (tween.removed)
			{
				continue;
			}
			if (tween.gameObject == null)
			{
				// Its object was destroyed: the tween goes with it.
				Remove(tween);
				continue;
			}
			bool finished;
			try
			{
				finished = tween.Advance(tween.useEstimatedTime ? realDt : scaledDt);
			}
			catch (Exception e)
			{
				// Logged like any script error; the failing tween is dropped.
				Debug.LogException(e);
				Remove(tween);
				continue;
			}
			if (finished && !tween.removed)
			{
				Remove(tween);
				if (tween.onComplete != null)
				{
					try
					{
						tween.onComplete();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}
	}

	internal static void Remove(LTDescr tween)
	{
		tween.removed = true;
		_tweens.Remove(tween);
	}

	static void Clear()
	{
		foreach (LTDescr tween in _tweens)
		{
			tween.removed = true;
		}
		_tweens.Clear();
	}
}
