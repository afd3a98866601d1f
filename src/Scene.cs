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
