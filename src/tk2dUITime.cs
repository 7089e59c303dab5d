/*
 * Tracks a frame delta that ignores Time.timeScale, for UI that keeps moving while the game is
 * slowed or paused.
 */
using UnityEngine;

public static class tk2dUITime
{
	private static float _deltaTime = 1f / 60f;

	private static double lastRealTime = 0.0;

	public static float deltaTime => _deltaTime;

	public static void Init()
	{
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}

	public static void Update()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		if (Time.timeScale < 0.001f)
		{
			// Paused case: real elapsed time, capped at 1/15 s, e.g. 0.2 s gives about 0.067.
			_deltaTime = Mathf.Min(1f / 15f, (float)(realtimeSinceStartup - lastRealTime));
		}
		else
		{
			// Undoes scaling, e.g. deltaTime 0.01 at timeScale 0.5 gives 0.02.
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = realtimeSinceStartup;
	}
}
