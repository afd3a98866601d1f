using UnityEngine;

/// <summary>
/// The race: its mode, the settings the NPC reads, and the props shared by the racers.
/// </summary>
public class Game : MonoBehaviour
{
    public enum GameMode
    {
        Level,
        Endless,
        Arena,
        Rand
    }

    public enum PropType
    {
        None,
        Banana,
        UFO,
        Missile,
        Shield,
        Speed
    }

    public static Game instance;
    public static GameMode gameMode = GameMode.Level;
    public static float distance;
    public static bool levelComplete;
    public static bool propRacing;
    public static float npcLeave;
    public static float npcMaxDis;
    public static float npcSlowDown;
    public static float npcMinDis;
    public static float npcKeepDis;

    public float roadWidth = 5.5f;

    void Awake()
    {
        instance = this;
    }

    public static void readData()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public static void gc()
    {
        System.GC.Collect();
    }

    public static float WrapValue(float value, float min, float max, WrapMode mode)
    {
        throw new System.NotImplementedException("[Race]");
    }

    public PropType getRandPropType(int rankIdx, bool isPlayer, int npcCarId)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public Item getItem(string name)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public void recycleItem(Item item)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public Transform getTrans(string name, string folder)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public void showBombEf(Vector3 pos, float time)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public void usePropToFirstEnemy(int rankIdx, PropType type, Item item)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public void usePropToFrontEnemy(int rankIdx, PropType type, Item item)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public Transform getFrontCarBody(int rankIdx)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public int getFrontCarRoadIdx(int roadIdx, int rankIdx)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public int getBehindCarRoadIdx(int roadIdx, int rankIdx)
    {
        throw new System.NotImplementedException("[Rivals]");
    }
}
