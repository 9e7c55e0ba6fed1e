// Stand-in for LeanTween's LTDescr: one running tween and its fluent settings (delay, ease, from, loop, callbacks).
using System;
using UnityEngine;

public class LTDescr
{
	internal enum Kind
	{
		Move,
		MoveLocal,
		RotateLocal,
		Scale,
		ValueFloat,
		ValueVector3,
		ValueColor,
	}

	internal readonly Kind kind;
	internal readonly GameObject gameObject;
	internal Vector3 from;
	internal Vector3 to;
	internal Color fromColor;
	internal Color toColor;
	internal float time;
	internal float delay;
	internal float passed;
	internal bool hasFrom;
	internal bool started;
	internal bool removed;
	internal LeanTweenType easeType = LeanTweenType.linear;
	internal LeanTweenType loopType = LeanTweenType.once;
	internal bool useEstimatedTime;
	internal Action onComplete;
	internal Action<float> onUpdateFloat;
	internal Action<Vector3> onUpdateVector3;
	internal Action<Color> onUpdateColor;

	internal LTDescr(Kind kind, GameObject gameObject, float time)
	{
		this.kind = kind;
		this.gameObject = gameObject;
		this.time = time;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public LTDescr setFrom(Vector3 from)
	{
		this.from = from;
		hasFrom = true;
		return this;
	}

	public LTDescr setFrom(float from)
	{
		return setFrom(new Vector3(from, 0f, 0f));
	}

	/// <summary>once: runs once (default). clamp: restarts from the start forever. pingPong: there and back forever.</summary>
	public LTDescr setLoopType(LeanTweenType loopType)
	{
		this.loopType = loopType;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	/// <summary>Called each step with the value (value tweens) or the eased ratio (transform tweens).</summary>
	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		onUpdateFloat = onUpdate;
		return this;
	}

	/// <summary>Called each step with the vector (value tweens) or the new position/euler angles/scale.</summary>
	public LTDescr setOnUpdate(Action<Vector3> onUpdate)
	{
		onUpdateVector3 = onUpdate;
		return this;
	}

	public LTDescr setOnUpdate(Action<Color> onUpdate)
	{
		onUpdateColor = onUpdate;
		return this;
	}

	/// <summary>true: the tween runs on real (unscaled) time, so it moves while Time.timeScale is 0.</summary>
	public LTDescr setUseEstimatedTime(bool useEstimatedTime)
	{
		this.useEstimatedTime = useEstimatedTime;
		return this;
	}

	bool IsLooping
	{
		get { return (loopType == LeanTweenType.clamp || loopType == LeanTweenType.pingPong) && time > 0f; }
	}

	/// <summary>Advances the tween by dt seconds; returns true when it has finished.</summary>
	internal bool Advance(float dt)
	{
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
			{
				return false;
			}
			dt = -delay;
			delay = 0f;
		}
		if (!started)
		{
			Begin();
		}

		passed += dt;
		float ratio;
		bool finished = false;
		if (IsLooping)
		{
			if (loopType == LeanTweenType.clamp)
			{
				passed %= time;
				ratio = passed / time;
			}
			else
			{
				passed %= 2f * time;
				ratio = passed <= time ? passed / time : 2f - passed / time;
			}
		}
		else if (time <= 0f || passed >= time)
		{
			ratio = 1f;
			finished = true;
		}
		else
		{
			ratio = passed / time;
		}

		Apply(LeanTweenEase.Apply(easeType, ratio));
		return finished;
	}

	void Begin()
	{
		started = true;
		Transform trans = gameObject.transform;
		switch (kind)
		{
			case Kind.Move:
				if (!hasFrom) from = trans.position;
				break;
			case Kind.MoveLocal:
				if (!hasFrom) from = trans.localPosition;
				break;
			case Kind.Scale:
				if (!hasFrom) from = trans.localScale;
				break;
			case Kind.RotateLocal:
				if (!hasFrom) from = trans.localRotation.eulerAngles;
				// Each angle turns the short way round to its target.
				to = new Vector3(
					from.x + Mathf.DeltaAngle(from.x, to.x),
					from.y + Mathf.DeltaAngle(from.y, to.y),
					from.z + Mathf.DeltaAngle(from.z, to.z));
				break;
		}
	}

	void Apply(float eased)
	{
		if (kind == Kind.ValueColor)
		{
			Color c = Color.LerpUnclamped(fromColor, toColor, eased);
			if (onUpdateColor != null) onUpdateColor(c);
			if (onUpdateFloat != null) onUpdateFloat(eased);
			return;
		}

		Vector3 v = Vector3.LerpUnclamped(from, to, eased);
		Transform trans = gameObject.transform;
		switch (kind)
		{
			case Kind.Move:
				trans.position = v;
				break;
			case Kind.MoveLocal:
				trans.localPosition = v;
				break;
			case Kind.Scale:
				trans.localScale = v;
				break;
			case Kind.RotateLocal:
				trans.localRotation = Quaternion.Euler(v);
				break;
		}

		if (onUpdateFloat != null) onUpdateFloat(kind == Kind.ValueFloat || kind == Kind.ValueVector3 ? v.x : eased);
		if (onUpdateVector3 != null) onUpdateVector3(v);
	}
}
