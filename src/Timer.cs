/*
 * Runs a callback once after a delay by starting a coroutine on the given MonoBehaviour, so the
 * wait ends without running the task if that behaviour's object is destroyed or deactivated first.
 */
using System;
using System.Collections;
using UnityEngine;

public class Timer
{
    public static void Schedule(float delay, Action task, MonoBehaviour behaviour)
    {
        behaviour.StartCoroutine(DoTask(task, delay));
    }

    private static IEnumerator DoTask(Action task, float delay)
    {
        // Scaled by Time.timeScale, so a paused game delays the task.
        yield return new WaitForSeconds(delay);

        task();
    }

    //delay和时间流速无关
    public static void ScheduleRealtime(float delay, Action task, MonoBehaviour behaviour)
    {
        behaviour.StartCoroutine(DoTaskRealtime(task, delay));
    }

    private static IEnumerator DoTaskRealtime(Action task, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);

        task();
    }
}
