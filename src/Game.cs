using UnityEngine;
using System.Collections;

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

    private Scene[] scenes;

    /// <summary>
    /// Prepares the race of the chosen mode before Game_EN loads. A level from the map is played
    /// as Rand when one of its missions is to catch the enemy, and as a prop race when one is a
    /// prop race; the NPC's lead is set for that mode.
    /// </summary>
    public static void readData()
    {
        propRacing = false;
        if (gameMode == GameMode.Level || gameMode == GameMode.Rand)
        {
            gameMode = GameMode.Level;
            LevelMission[] missions = LevelMissionManager.GetInstace().GetLevelMission(Player.ChoseLevelId);
            for (int i = 0; i < missions.Length; i++)
            {
                if (missions[i].Type == LevelMission.MissionType.CatchEnemy)
                {
                    gameMode = GameMode.Rand;
                }
                else if (missions[i].Type == LevelMission.MissionType.PropRace)
                {
                    propRacing = true;
                }
            }
        }
        // The NPC leads by up to npcMaxDis metres; only in Rand does it slow down for good after
        // npcKeepDis metres, so that it can be caught.
        npcLeave = 5f;
        npcMaxDis = 30f;
        npcSlowDown = 5f;
        npcMinDis = 10f;
        npcKeepDis = gameMode == GameMode.Rand ? 100f : float.MaxValue;
    }

    public static void gc()
    {
        System.GC.Collect();
    }

    public static float WrapValue(float value, float min, float max, WrapMode mode)
    {
        float range = max - min;
        if (range <= 0f)
        {
            return min;
        }
        switch (mode)
        {
            case WrapMode.Loop:
                return value - Mathf.Floor((value - min) / range) * range;
            case WrapMode.PingPong:
                float t = value - min - Mathf.Floor((value - min) / (range * 2f)) * range * 2f;
                return min + (t > range ? range * 2f - t : t);
            default:
                return Mathf.Clamp(value, min, max);
        }
    }

    /// <summary>
    /// The pieces of the road are the Scenes under the Game, in order; the road of Endless mode
    /// has no end, its last piece leads to the first.
    /// </summary>
    void Awake()
    {
        instance = this;
        distance = 0f;
        levelComplete = false;
        PlayerCar.completed = false;
        PlayerCar.failed = false;
        PlayerCar.isReady = false;
        PlayerCar.curSplineDis = 0f;
        UIGameForm.IsGamePause = false;

        scenes = GetComponentsInChildren<Scene>();
        for (int i = 0; i < scenes.Length; i++)
        {
            scenes[i].preScene = i > 0 ? scenes[i - 1] : null;
            scenes[i].nextScene = i < scenes.Length - 1 ? scenes[i + 1] : null;
        }
        if (gameMode == GameMode.Endless && scenes.Length > 1)
        {
            scenes[0].preScene = scenes[scenes.Length - 1];
            scenes[scenes.Length - 1].nextScene = scenes[0];
        }
    }

    /// <summary>
    /// The player's car goes to the start of the road (the NPC starts from its scene), and one
    /// frame later the race begins.
    /// </summary>
    IEnumerator Start()
    {
        PlayerCar.instance.startOn(scenes[0]);
        yield return null;
        PlayerCar.isReady = true;
        if (NpcCar.instance != null)
        {
            NpcCar.instance.readyGo();
        }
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
