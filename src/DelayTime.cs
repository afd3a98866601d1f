/*
 * Coroutine that waits delaySeconds of scaled game time, then calls action once.
 */
using UnityEngine;
using System.Collections;
using System;

public class DelayTime {

    public static IEnumerator DelayToDo(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
}
