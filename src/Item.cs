using UnityEngine;
using System.Collections.Generic;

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
    // What a racer that reaches it gets (NpcCar.eatProp).
    public ItemType type;
    // A released missile's speed, m/s.
    public float moveSpeed;
    // The NpcCars that have seen it ahead of them (Scene.checkNpcCarItems); cleared by reset.
    public List<NpcCar> foundBy = new List<NpcCar>();

    private Scene curScene;
    private Transform aimTarget;

    /// <summary>
    /// A released missile flies at its aim target; when it reaches it, an NpcCar there is hit (and
    /// takes its tracked missile off the road), any other target sees it blow up. It waits while
    /// the race is paused.
    /// </summary>
    void FixedUpdate()
    {
        if (null != aimTarget && !UIGameForm.IsGamePause)
        {
            transform.LookAt(aimTarget);
            float step = moveSpeed * Time.fixedDeltaTime;
            if ((aimTarget.position - transform.position).sqrMagnitude > step * step)
            {
                transform.Translate(step * Global.VECTOR_FORWARD, Space.Self);
            }
            else if (null != aimTarget.parent && null != aimTarget.parent.GetComponent<NpcCar>())
            {
                aimTarget.parent.GetComponent<NpcCar>().eatProp(ItemType.Missile);
            }
            else
            {
                curScene.removeItem(this, isDynamic, true);
            }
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
    /// On the road of its scene: active, a part of that scene, where it is, seen by no NpcCar yet.
    /// </summary>
    public void reset()
    {
        transform.parent = curScene.transform;
        gameObject.SetActive(true);
        foundBy.Clear();
    }

    /// <summary>
    /// A missile turns toward that target (null: none).
    /// </summary>
    public void updateAimTarget(Transform target)
    {
        aimTarget = target;
    }
}
