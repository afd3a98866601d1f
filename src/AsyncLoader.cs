/*
 * Starts a scene load, normal or additive, as a coroutine on this component. It keeps the
 * resulting operation so callers can poll it through the async property.
 */
using UnityEngine;
using System.Collections;

public class AsyncLoader:MonoBehaviour
{
    private AsyncOperation _async;

    public void AsyncLoadLevel(string level) {
        StartCoroutine(loadLevel(level));
    }

    public void AsyncLoadLevelAdditive(string level) {
        StartCoroutine(loadLevelAdditive(level));
    }

    public IEnumerator loadLevel(string nextLevel) {
        _async = Application.LoadLevelAsync(nextLevel);
        yield return _async;
    }

    private IEnumerator loadLevelAdditive(string nextLevel) {
        _async = Application.LoadLevelAdditiveAsync(nextLevel);
        yield return _async;
    }

    /// <summary>
    /// Stays null until a load is started; each new load replaces the previously stored operation.
    /// </summary>
    public AsyncOperation async
    {
        get
        {
            return _async;
        }
    }
}
