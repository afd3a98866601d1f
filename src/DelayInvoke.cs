using System;
using UnityEngine;

/// <summary>
/// Runs an action after a delay for callers that are not MonoBehaviours (or don't want to own
/// the wait). The waits run on one runner object of the current scene, so they end with it.
/// </summary>
public class DelayInvoke : MonoBehaviour
{
    private static DelayInvoke runner;

    public static void delayDo(Action action, float seconds)
    {
        if (runner == null)
        {
            runner = new GameObject("DelayInvoke").AddComponent<DelayInvoke>();
        }
        runner.StartCoroutine(DelayTime.DelayToDo(action, seconds));
    }
}
