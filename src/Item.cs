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

    // Set on an obstacle that moves across the lanes.
    public Transform movedObj;
    public int roadIdx;
    public bool canBeJump;
    // Put on the road during the race (a racer's prop), so it goes back to the pool.
    public bool isDynamic;

    private Scene curScene;
    private Transform aimTarget;

    void FixedUpdate()
    {
        if (null != aimTarget)
        {
            transform.LookAt(aimTarget);
        }
    }

    public Scene getCurScene()
    {
        return curScene;
    }

    /// <summary>
    /// Moves the item to that scene's items (null: off the road).
    /// </summary>
    public void updateScene(Scene scene)
    {
        if (null != curScene)
        {
            curScene.items.Remove(this);
        }
        curScene = scene;
        if (null != scene)
        {
            scene.items.Add(this);
        }
    }

    /// <summary>
    /// On the road of its scene: active, a part of that scene, where it is.
    /// </summary>
    public void reset()
    {
        transform.parent = curScene.transform;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// A missile turns toward that target (null: none).
    /// </summary>
    public void updateAimTarget(Transform target)
    {
        aimTarget = target;
    }
}
