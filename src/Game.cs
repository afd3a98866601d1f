using UnityEngine;
using System.Collections;
using System.Collections.Generic;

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
    // The NpcCars of the race.
    public NpcCar[] npcCars;

    private Scene[] scenes;
    // The racers in rank order, first to last; null stands for the player's car.
    private List<NpcCar> racers = new List<NpcCar>();
    // The props put back, to be used again.
    private List<Item> pool = new List<Item>();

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

    /// <summary>
    /// A prop of any kind but None.
    /// </summary>
    public PropType getRandPropType(int rankIdx, bool isPlayer, int npcCarId)
    {
        return (PropType)Random.Range((int)PropType.Banana, (int)PropType.Speed + 1);
    }

    /// <summary>
    /// A prop of that name (a Props/ prefab), from the pool or new; inactive until its reset.
    /// </summary>
    public Item getItem(string name)
    {
        for (int i = 0; i < pool.Count; i++)
        {
            if (pool[i].name == name)
            {
                Item pooled = pool[i];
                pool.RemoveAt(i);
                return pooled;
            }
        }
        Item item = Instantiate(Resources.Load<Item>("Props/" + name));
        item.name = name;
        item.gameObject.SetActive(false);
        return item;
    }

    public void recycleItem(Item item)
    {
        item.updateScene(null);
        item.updateAimTarget(null);
        item.gameObject.SetActive(false);
        pool.Add(item);
    }

    public Transform getTrans(string name, string folder)
    {
        return Instantiate(Resources.Load<Transform>(folder + name));
    }

    /// <summary>
    /// An explosion there, gone after that many seconds.
    /// </summary>
    public void showBombEf(Vector3 pos, float time)
    {
        Transform ef = getTrans("BombEffect", "Props/");
        ef.position = pos;
        DelayInvoke.delayDo(() => {
            Destroy(ef.gameObject);
        }, time);
    }

    /// <summary>
    /// The racer first in rank is attacked, when it is ahead of the attacker and an NpcCar.
    /// </summary>
    public void usePropToFirstEnemy(int rankIdx, PropType type, Item item)
    {
        attack(1, rankIdx, type, item);
    }

    /// <summary>
    /// The racer just ahead of the attacker is attacked, when it is an NpcCar.
    /// </summary>
    public void usePropToFrontEnemy(int rankIdx, PropType type, Item item)
    {
        attack(rankIdx - 1, rankIdx, type, item);
    }

    private void attack(int rank, int rankIdx, PropType type, Item item)
    {
        if (rank > 0 && rank < rankIdx && rank <= racers.Count && racers[rank - 1] != null)
        {
            racers[rank - 1].enemyUseProp(type, item);
        }
    }

    public Transform getFrontCarBody(int rankIdx)
    {
        if (rankIdx < 2 || rankIdx > racers.Count + 1)
        {
            return null;
        }
        NpcCar car = racers[rankIdx - 2];
        return car == null ? PlayerCar.instance.trans : car.carBody;
    }

    public int getFrontCarRoadIdx(int roadIdx, int rankIdx)
    {
        return getRoadIdx(rankIdx - 1, roadIdx);
    }

    public int getBehindCarRoadIdx(int roadIdx, int rankIdx)
    {
        return getRoadIdx(rankIdx + 1, roadIdx);
    }

    /// <summary>
    /// The lane of the racer of that rank (the player's car keeps the middle one, 0); with no
    /// racer there, the lane given.
    /// </summary>
    private int getRoadIdx(int rank, int roadIdx)
    {
        if (rank < 1 || rank > racers.Count)
        {
            return roadIdx;
        }
        return racers[rank - 1] == null ? 0 : racers[rank - 1].getCurRoadIdx();
    }

    /// <summary>
    /// The racers are ranked by how far along the road they are; each NpcCar hears of a new rank,
    /// and the player's rank is the prop race's. In a prop race each NpcCar meets the items on its
    /// piece of road.
    /// </summary>
    void FixedUpdate()
    {
        if (!PlayerCar.isReady)
        {
            return;
        }
        racers.Clear();
        racers.Add(null);
        racers.AddRange(npcCars);
        racers.Sort((a, b) => {
            return getLead(b).CompareTo(getLead(a));
        });
        for (int i = 0; i < racers.Count; i++)
        {
            if (racers[i] == null)
            {
                UIGameForm.Instance.PropRaceRank = i + 1;
            }
            else if (racers[i].getRankIdx() != i + 1)
            {
                racers[i].updateRankIdx(i + 1);
            }
        }
        for (int i = 0; propRacing && i < npcCars.Length; i++)
        {
            npcCars[i].getCurScene().checkNpcCarItems(npcCars[i]);
        }
    }

    /// <summary>
    /// How far the racer is ahead of the player's car; an NpcCar is on the player's scene or on
    /// one next to it.
    /// </summary>
    private float getLead(NpcCar car)
    {
        if (car == null)
        {
            return 0f;
        }
        Scene scene = PlayerCar.instance.getCurScene();
        float dis = car.getPassedTime() * car.getCurSplineLen() - PlayerCar.curSplineDis;
        if (car.getCurScene() == scene)
        {
            return dis;
        }
        if (car.getCurScene() == scene.nextScene)
        {
            return dis + scene.spline.Length;
        }
        return dis - car.getCurSplineLen();
    }
}
