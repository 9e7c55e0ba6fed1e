/*
 * Startup hook that caps the frame rate at 60 and lets StatisticController check for a first
 * start.
 */
using UnityEngine;

public class ApplicationInit {

	public ApplicationInit ()
	{
		
	}

	public static void Init ()
	{
		Application.targetFrameRate = 60;
		StatisticController.CheckFirstStart();
	}
}
