/*
 * Adds up wall-clock seconds over Start/Stop pairs and counts Start calls. Reset clears both
 * totals but not the last start time.
 */
using System;

public class ZenneNixTimer
{
	private DateTime init;

	private float totalTime;

	private int timeNumber;

	public void Reset()
	{
		totalTime = 0f;
		timeNumber = 0;
	}

	public void Start()
	{
		init = DateTime.Now;
		timeNumber++;
	}

	public void Stop()
	{
		totalTime += (float)(DateTime.Now - init).TotalSeconds;
	}

	public float TotalTime()
	{
		return totalTime;
	}

	public int TotalTimeNumber()
	{
		return timeNumber;
	}
}
