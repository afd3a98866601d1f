using UnityEngine;

/// <summary>
/// A prop or obstacle on the road.
/// </summary>
public class Item : MonoBehaviour
{
    public enum ItemType
    {
        RandProp,
        Banana,
        Missile
    }

    public Transform movedObj;
    public int roadIdx;
    public bool canBeJump;
    public bool isDynamic;

    public Scene getCurScene()
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public void updateScene(Scene scene)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public void reset()
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public void updateAimTarget(Transform target)
    {
        throw new System.NotImplementedException("[Rivals]");
    }
}
