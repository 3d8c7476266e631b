/*
 * Adds up real foreground time between each resume and pause, and reports it in whole seconds once
 * more than ten seconds have built up.
 */
using UnityEngine;


public class ActivityLog : MonoBehaviour
{
	private float passedTime;
	private float resumeTime;

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			passedTime += Time.realtimeSinceStartup - resumeTime;
			if (passedTime > 10f)
			{
				PlatformUtils.ReportRealTimeEvent("activity_time", ((int)passedTime).ToString(), string.Empty);
				passedTime = 0;
			}
		}
		else
		{
			resumeTime = Time.realtimeSinceStartup;
		}
	}
}
