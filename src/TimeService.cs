/*
 * Pauses and resumes the game globally by setting Time.timeScale to 0 or 1, recording IsPaused,
 * and raising OnPauseChanged on every call. It raises the event even when the state does not
 * change. Unpause always restores a scale of 1.
 */
using System;
using UnityEngine;

public static class TimeService 
{
	public static bool IsPaused { get; private set; }

	public static event Action OnPauseChanged;

	public static void Pause()
	{
		IsPaused = true;
		Time.timeScale = 0;
		PushEvent();
	}

	public static void Unpause()
	{
		IsPaused = false;
		Time.timeScale = 1;
		PushEvent();
	}

	private static void PushEvent()
	{
		if (OnPauseChanged != null)
			OnPauseChanged();
	}	
}
