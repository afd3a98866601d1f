using UnityEngine;
using NorvaDex.Patterns;
using NorvaDex.Constant;

/// <summary>
/// The race HUD: it counts the seconds, checks the level's missions each second, and sends the
/// pause, revive and finish notifications.
/// </summary>
public class UIGameForm : BaseUI
{
    public static UIGameForm Instance = null;
    public static bool IsGamePause = false;

    // The counters are stored plus 9527, as PlayerData stores its numbers.
    public int GameTime = PlayerData.SALT;
    public int GameScore = PlayerData.SALT;
    public int DestroyCar = PlayerData.SALT;
    public int BrushPast = PlayerData.SALT;
    public int Stunt = PlayerData.SALT;
    public int Combo = PlayerData.SALT;
    public int MaxCombo = PlayerData.SALT;
    public int GameCoins = PlayerData.SALT;
    public int CollectMedals = PlayerData.SALT;
    public int CollectKeys = PlayerData.SALT;
    public int ItemBoxAmount = PlayerData.SALT;
    public int PropRaceRank;
    public bool KillBoss;
    public bool CatchEnemy;
    public bool IsRevived;

    private float secondTime;
    private bool finished;
    private UILabel TimeLabel;
    private UILabel DistanceLabel;
    private UISlider GasSlider;
    private UILabel EnemyDisLabel;
    private Transform TestDriveButt;
    private Transform[] MissionDone = new Transform[3];

    void Awake()
    {
        Instance = this;
        trans = transform;
        TimeLabel = trans.Find("Time").GetComponent<UILabel>();
        DistanceLabel = trans.Find("Distance").GetComponent<UILabel>();
        GasSlider = trans.Find("Gas").GetComponent<UISlider>();
        EnemyDisLabel = trans.Find("EnemyDis").GetComponent<UILabel>();
        EnemyDisLabel.gameObject.SetActive(false);
        // The button of a car on trial.
        TestDriveButt = trans.Find("TestDrive");
        TestDriveButt.gameObject.SetActive(PlayerCar.carTrialedIdx > 0);
        for (int i = 0; i < MissionDone.Length; i++)
        {
            MissionDone[i] = trans.Find("Mission" + i + "/Done");
            MissionDone[i].gameObject.SetActive(false);
        }
    }

    void Start()
    {
        if (Game.gameMode == Game.GameMode.Level || Game.gameMode == Game.GameMode.Rand)
        {
            for (int i = 0; i < MissionDone.Length; i++)
            {
                MissionDone[i].parent.GetComponent<UILabel>().text = LevelMissionManager.GetInstace().GetCurrentMission(i).ClipDescribe;
            }
        }
    }

    void Update()
    {
        if (!PlayerCar.isReady || IsGamePause || PlayerCar.failed || finished)
        {
            return;
        }
        if (PlayerCar.completed)
        {
            finished = true;
            Facade.Instance.SendNotification(Game.gameMode == Game.GameMode.Arena ? NotificationName.ARENA_GAME_FINISHED : NotificationName.GAME_FINISH);
            return;
        }
        int distance = (int)(Game.distance + PlayerCar.curSplineDis);
        DistanceLabel.text = distance + "m";
        GasSlider.value = PlayerCar.instance.gas / PlayerCar.instance.maxGas;
        secondTime += Time.deltaTime;
        if (secondTime < 1f)
        {
            return;
        }
        secondTime -= 1f;
        GameTime++;
        // The score of this race is the distance driven, in metres.
        GameScore = PlayerData.SALT + distance;
        TimeLabel.text = (GameTime - PlayerData.SALT).ToString();
        if (Game.gameMode == Game.GameMode.Level || Game.gameMode == Game.GameMode.Rand)
        {
            for (int i = 0; i < MissionDone.Length; i++)
            {
                MissionDone[i].gameObject.SetActive(LevelMissionManager.GetInstace().IsCurrentMissionComplete(i));
            }
        }
    }

    public override void OnClick(GameObject obj)
    {
        // Only while no popup is open over the HUD.
        if (!GameUIMediator.isCurrentTransform(trans))
            return;
        switch (obj.name)
        {
            case "Pause":
                Facade.Instance.SendNotification(NotificationName.GAME_PAUSE);
                break;
        }
    }

    public override void HideAnimationeEnd()
    {
        Hide();
    }

    /// <summary>
    /// The car stops and a revive is offered (the arena has its own revive form).
    /// </summary>
    public void ShowFailed()
    {
        if (PlayerCar.failed || PlayerCar.completed)
            return;
        PlayerCar.failed = true;
        Facade.Instance.SendNotification(Game.gameMode == Game.GameMode.Arena ? NotificationName.ARENA_GAME_REVIVE : NotificationName.GAME_REVIVE);
    }

    /// <summary>
    /// The race goes on with a full tank, and the clock starts again. The revive form marks a
    /// revive paid with coins (IsRevived); it costs the 5000 coins that form asks, once.
    /// </summary>
    public void Revive()
    {
        if (IsRevived)
        {
            PlayerData.UpdateCoins(PlayerData.Coins - 5000);
            IsRevived = false;
        }
        PlayerCar.instance.gas = PlayerCar.instance.maxGas;
        GameTime = PlayerData.SALT;
        PlayerCar.failed = false;
    }

    /// <summary>
    /// A recommendation shown instead of the notification, which then waits for that popup to
    /// close (RecommendManager.SendNotifications).
    /// </summary>
    public bool ShowGiftForm(int notification)
    {
        if (RecommendManager.Recommend(notification))
        {
            Facade.Instance.SendNotification(NotificationName.POPUP_RECOMMEND);
            return true;
        }
        return false;
    }

    public void HideTestDriveButt()
    {
        TestDriveButt.gameObject.SetActive(false);
    }

    public void UpdateEnemyDis()
    {
        if (!EnemyDisLabel.gameObject.activeSelf)
        {
            EnemyDisLabel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The enemy's lead over the player's car.
    /// </summary>
    public void UpdateNpcCarDistance(float playerDisZ, Vector3 npcPos)
    {
        EnemyDisLabel.text = (int)playerDisZ + "m";
    }

    public void HideNpcCarDistance()
    {
        EnemyDisLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The enemy is caught: the mission is done and the race is finished.
    /// </summary>
    public void CatchNPCCar()
    {
        CatchEnemy = true;
        PlayerCar.completed = true;
    }
}
