/*
 * Switches Unity's global time scale and fixed physics step between normal, slowed, stopped and
 * caller-supplied values. Slowed mode scales the step by the same 0.2 as time: 0.03 × 0.2 = 0.006
 * scaled seconds, which is still one physics step every 0.03 real seconds.
 */
using UnityEngine;

public class TimeManager
{
	private static readonly float _stdFixedTime = 0.03f;
	private static readonly float _slowedFixedTime = 0.006f;

	private const float _stdTimeScale = 1f;
	private const float _slowedTimeScale = 0.2f;

	private const float _stopTimeScale = 0f;

	//api func
	public static void ChangeToSlow()
	{
		ChangeTime (_slowedTimeScale, _slowedFixedTime);
	}

	public static void ChangeToNew(float newTimeScale, float newFixedTime)
	{
		ChangeTime (newTimeScale, newFixedTime);
	}

	public static void ChangeToDefault()
	{
		ChangeTime (_stdTimeScale, _stdFixedTime);
	}

	public static void ChangeToStop()
	{
		// Stopping keeps the current fixed step and changes only the time scale.
		ChangeTime (_stopTimeScale, Time.fixedDeltaTime);
	}
	//core func
	private static void ChangeTime(float newTimeScale, float newFixedTime)
	{
		Time.timeScale = newTimeScale;
		Time.fixedDeltaTime = newFixedTime;
	}
}
