using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One piece of the road: a spline and the items on it, linked to the pieces before and after.
/// </summary>
public class Scene : MonoBehaviour
{
    public Scene preScene;
    public Scene nextScene;
    public Spline spline;
    // Kept by Item.updateScene.
    public List<Item> items = new List<Item>();

    /// <summary>
    /// The items within that squared distance of the player's car crash.
    /// </summary>
    public void checkRangeCrashItem(float sqrRange)
    {
        Vector3 pos = PlayerCar.instance.trans.position;
        for (int i = items.Count - 1; i >= 0; i--)
        {
            if ((items[i].transform.position - pos).sqrMagnitude <= sqrRange)
            {
                removeItem(items[i], items[i].isDynamic, true);
            }
        }
    }

    /// <summary>
    /// The NpcCar meets the items of its lane on this piece of road: it sees each one once within
    /// 10 m ahead of its body, and takes it within 1 m, where the item leaves the road. Items behind
    /// it (a banana it has just dropped) and missiles, which fly at their targets, are not met.
    /// </summary>
    public void checkNpcCarItems(NpcCar car)
    {
        Transform trans = car.transform;
        for (int i = items.Count - 1; i >= 0; i--)
        {
            Item item = items[i];
            Vector3 offset = item.transform.position - car.carBody.position;
            float ahead = Vector3.Dot(offset, trans.forward);
            if (item.type == Item.ItemType.Missile || ahead < 0f || ahead > 10f
                || Mathf.Abs(Vector3.Dot(offset, trans.rotation * Global.VECTOR_RIGHT)) >= Game.instance.roadWidth * 0.5f)
            {
                continue;
            }
            if (ahead <= 1f)
            {
                removeItem(item, item.isDynamic, false);
                item.gameObject.SetActive(false);
                car.eatProp(item.type);
            }
            else if (!item.foundBy.Contains(car))
            {
                item.foundBy.Add(car);
                car.findObstacle(item);
            }
        }
    }

    /// <summary>
    /// Takes the item off this piece of road: recycle puts it back in the game's pool, crash blows
    /// it up.
    /// </summary>
    public void removeItem(Item item, bool recycle, bool crash)
    {
        item.updateScene(null);
        if (crash)
        {
            Game.instance.showBombEf(item.transform.position, 0.5f);
            item.gameObject.SetActive(false);
        }
        if (recycle)
        {
            Game.instance.recycleItem(item);
        }
    }
}
