using UnityEngine;

/// <summary>
/// One piece of the road: a spline and the items on it, linked to the pieces before and after.
/// </summary>
public class Scene : MonoBehaviour
{
    public Scene preScene;
    public Scene nextScene;
    public Spline spline;

    public void checkRangeCrashItem(float sqrRange)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public void removeItem(Item item, bool explode, bool recycle)
    {
        throw new System.NotImplementedException("[Rivals]");
    }
}
