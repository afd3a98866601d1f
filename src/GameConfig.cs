/*
 * Central table of game constants: scene names, display strings, prices, timers, billing codes,
 * and lookup tables that other code indexes by enum value or by item, role or car number. Many
 * tables are parallel arrays that must keep the same length and order. Several number pairs hold a
 * type code in the first column and an amount in the second.
 */
using UnityEngine;

/// <summary>
/// const members are copied into calling code at compile time, so changing one needs those callers
/// rebuilt. static readonly arrays fix only the reference, and their elements can still be written
/// at runtime.
/// </summary>
public class GameConfig {

    //场景
    public const string SCENE_MAIN_UI = "UI_EN";
    public const string SCENE_GAME = "Game_EN";
    public const string SCENE_LOADING = "Loading_EN";

    //货币
    public const string CURRENCY = "$";

    public const string RECOMMEND_ROLES = "RECOMMEND ROLE";

    public const string RECOMMEND_CARS = "RECOMMEND VEHICLE";

    public const string UNLOCK = "UNLOCK";

    public const string RANK_DATA_BASE_NAME = "endless";

    /// <summary>
    /// The value ends with an empty appid query parameter.
    /// </summary>
    public const string COMPLAINT_URL = "http://feedback.example:8080/cloud/feedback/en/index.php?appid=";
    //体力相关
    /*************
     * 相关说明：分为大地图一次性消耗的体力和无尽模式每次消耗的体力，两者共用一套体力。
     * 恢复体力：根据当前各个车辆的星鏊总数量，然后查询恢复体力的策略表，按照数量下去。
     */
    //最大体力
    public const int MAX_POWER = 9557;
    //回复体力间隔时间
    public const int POWER_INTERVAL_TIME = 10127;
    /// <summary>
    /// vip回复体力的间隔
    /// </summary>
    public const int POWER_INTERVAL_TIME_VIP = 9827;
    //无尽模式每一次消耗体力
    public const int ENDLESS_USE_POWER = 9532;
    //复活花费
    public const int REVIVE_COST = 14527;
    //花钱补充体力
    public const int MAX_POWER_COST_COINS = 19527;
    //帧率
    public const int TARGET_FRAME_RATE = 60;

    /// <summary>
    /// 免费抽奖的时间间隔
    /// </summary>
    public const int LOTTERY_FREE_INTERNAL_SECOND = 31127;

    /// <summary>
    /// 竞技场挑战时间，分钟
    /// </summary>
    public const int ARENA_INTERVAL = 3;
    /// <summary>
    /// VIP用户的竞技场无限制挑战次数
    /// </summary>
    public const int ARENA_CHALLENGE_TIMES_VIP = 9530;
    /// <summary>
    /// 非VIP用户默认的竞技场挑战次数
    /// </summary>
    public const int ARENA_CHALLENGE_TIMES = 9530;
    /// <summary>
    /// Default opponent count for ArenaManager.RandomArenaPlayer, which sizes its name, ranking and
    /// player arrays from it.
    /// </summary>
    public const int ARENA_PLAYERS_NUM = 3;
    /// <summary>
    /// 刷新竞技场对手需要花费的钱
    /// </summary>
    public const int REFRESH_ARENA_PLAYER_COST = 10527;
    /// <summary>
    /// 竞技场头像模块数量
    /// </summary>
    public const int ARENA_AVATAR_NUM = 8;
    /// <summary>
    /// 头像的图片
    /// </summary>
    public const string ARENA_AVATAR_SPRITE_STR = "datouxiang-";

    /// <summary>
    /// 竞技场奖励图片前缀
    /// </summary>
    public static readonly string[] ARENA_REWARD_SPRITE_STR = new string[]{"datou_0078_coins","datou1_JIAUS", "datou12_leida", "datou1_LIANJI", "datou12_defenyaoshui" };

    /// <summary>
    /// Has the same value as REVIVE_COST but is a separate constant, so each can change alone.
    /// </summary>
    public const int LOTTERY_COST = 14527;	//十连抽花费

    //每个车有几项数据
    public const int ROLES_AMOUNT = 9532;

    public const int CARS_AMOUNT = 9536;

    public const int CARS_ABILITY_NUM = 9531;

    public const int ROLES_UPGRADE_COST_BASE = 9827;

	public const int PETS_AMOUNT =9533;
	
	public const int PETS_UPGRADE_NEED_FOOD = 9532;


    /// <summary>
    /// 花钱购买句柄
    /// </summary>
    public const int BILLING_150K_COINS = 0;
    /// <summary>
    /// Billing codes run from 0 to 22 without gaps, so each value identifies one purchase.
    /// </summary>
    public const int BILLING_NEW_GUY_GIFT = 1;
    public const int BILLING_ROLESS_GIFT = 2;
    public const int BILLING_ASTRONAUT_AND_UFO = 3;
    public const int BILLING_VIP = 4;
    public const int BILLING_UNLOCK_CAR_1 = 5;
    public const int BILLING_UNLOCK_CAR_2 = 6;
    public const int BILLING_UNLOCK_CAR_3 = 7;
    public const int BILLING_UNLOCK_CAR_5 = 8;
    public const int BILLING_UNLOCK_CAR_6 = 9;
    public const int BILLING_UNLOCK_ROLE_1 = 10;
    public const int BILLING_UNLOCK_ROLE_2 = 11;
    public const int BILLING_UNLOCK_ROLE_3 = 12;
    public const int BILLING_UPGRADE_MAX = 13;
    public const int BILLING_LOTTERY_TEN = 14;
    public const int BILLING_TOWER_DEFANCE_SHEILD = 15;
    public const int BILLING_TOWER_DEFANCE_MISSILE = 16;
    public const int BILLING_ARENA_REVIVE = 17;
    public const int BILLING_20K_COINS = 18;
    public const int BILLING_80K_COINS = 19;
    public const int BILLING_PETS_FOOD = 20;
    /// <summary>
    /// 玩家生涯模式（新手任务）开车出去探险
    /// </summary>
    public const int BILLING_UNLOCK_ROLE_5 = 21;
    /// <summary>
    /// 玩家生涯模式（新手任务）开车出去探险
    /// </summary>
    public const int BILLING_UNLOCK_CAR_8 = 22;

    /// <summary>
    /// 节日活动的计费码
    /// </summary>
    public const int ACTIVE_BILLING_SALT = 100;
    /// <summary>
    /// COSTMONEY_0_1 is the float 0.1f, which binary floating point stores only approximately.
    /// </summary>
    public const float COSTMONEY_0_1 = 0.1f;
    public const float COSTMONEY_2 = 2;
    public const float COSTMONEY_4 = 4;
    public const float COSTMONEY_6 = 6;
    public const float COSTMONEY_10 = 10;
    public const float COSTMONEY_12 = 12;
    public const float COSTMONEY_15 = 15;
    public const float COSTMONEY_18 = 18;
    public const float COSTMONEY_19 = 19;
    public const float COSTMONEY_20 = 20;
    public const float COSTMONEY_29 = 29;

    public const int LEVEL_AMOUNT = 9572;	//总关卡数量

    public const int MAX_LIFE = 9532;

    public const int CARS_MAX_LEVEL = 8;

    //消耗类型
    public const int COST_NONE = -1;
    /// <summary>
    /// The COST_* codes also appear in the first column of UnlockCarsCost and UnlockRolesCost
    /// below: -1 for the free first entry, 0 for coins, and 5, COST_CHRISTMAS_TREE, in the last
    /// row. UnlockCarsCost has nine rows, with coin prices rising by 40000 per row; UnlockRolesCost
    /// has six rows, with coin prices 80000 apart.
    /// </summary>
    public const int COST_COINS = 0;
    public const int COST_FRAGMENT = 2;
    public const int COST_BILLING = 3;
    public const int COST_FREE = 4;
    public const int COST_CHRISTMAS_TREE = 5;

    //解锁车辆消耗数据 ,[x,y]   x：0 金币   x1:金币数量  x：2 碎片
    public static readonly int[,] UnlockCarsCost= new int[,] {{-1,0},
                                                           {0,49527},{0,89527},{0,129527},{0,169527},{0,209527},{0,249527},{0,289527},
                                                          {5,9677}
                                                        };

    //解锁角色消耗数据 ,[x,y]   x：0 金币   x1:金币数量  x：2 碎片
    public static readonly int[,] UnlockRolesCost = new int[,] {
                                                           {-1,0},
                                                           {0,89527},{0,169527},{0,249527},{0,329527},
                                                          {5,9647}
                                                        };

    //每个角色数据
    //描述
    public static readonly string[] ROLES_NAME=new string[]{
        "Jason",
        "Lucy",
        "Tom",
        "Benson",
        "Lily",
        "Santa Claus"
    };

    /// <summary>
    /// ROLES_NAME, ROLES_DESCRIBE, ROLES_ADDITION, ROLES_ADDITION_QUALITY_ID and
    /// ROLES_ADDITION_DATA each have six entries that line up by role index, as do the rows of
    /// UnlockRolesCost, so a new role needs an entry in every one. ROLES_ADDITION_QUALITY_ID values
    /// 0 to 2 fall inside ADDTION_QUALITY's four colour tags.
    /// </summary>
    public static readonly string[] ROLES_DESCRIBE=new string[]{
        "Racing is a game with friends!Join us!",
        "Can we play hide and seek? Come?",
        "I like playing baseball, and racing car!",
        "Look at my muscle! Race with me buddy!",
        "This music rocks! Let's enjoy together!",
        "Merry Christmas! Go & collect candies in Endless Mode!"
    };

    //角色特性
    public static readonly AddtionType[] ROLES_ADDITION = new AddtionType[]{
        AddtionType.ScoreAddition,
        AddtionType.ScoreAddition,
        AddtionType.CoinsAddition,
        AddtionType.CoinsAddition,
        AddtionType.ScoreAndCoinsAddition,
        AddtionType.ScoreAddition
    };

    //特性等级,和 RANDOM_ADDTION_QUALITY设置同样配比
    public static readonly int[] ROLES_ADDITION_QUALITY_ID=new int[]{
        0,
        1,
        0,
        1,
        2,
        2
    };

    //加成数值
    public static readonly float[] ROLES_ADDITION_DATA=new float[]{
        5f,     //0
        10f,    //1
        5f,    //2
        10f,   //3
        10f,    //4
        20f,    //5
    };

    //达成要求，满足星鏆数量，才能购买
    public static readonly int[,] STAR_REWARD = new int[,] {{9537,10527},{9547,12527},{9567,14527},{9587,16527},{9617,18527},{9662,20527},{9677,22527},{9707,24527}};

    /// <summary>
    /// Three quality sprites. Unlike the readonly arrays, this field is not readonly, so the
    /// reference itself can be replaced.
    /// </summary>
    public static string[] CARS_QUALITY_SPRITE = {"datou12_0001_c","datou12_0001_b","datou12_0001_s"};

    //游戏操作杂项设置
    public const int ITEMS_TYPE_AMOUNT = 9533;

    public const int ITEMS_UPGRADE_MAX_LEVEL = 9536;

    /// <summary>
    /// Eight upgrade steps, each a {cost type, amount} pair whose first column is 0, the COST_COINS
    /// code.
    /// </summary>
    public static readonly int[,] UPGRADE_ITEMS_COST = new int[,] {{0,10527},{0,12527},
                                                            {0,14527},{0,19527},
                                                            {0,24527},
                                                            {0,39527},
                                                            {0,59527},
                                                            {0,89527}};

    /// <summary>
    /// ITEMS_INIT_VALUE, ITEMS_UPGRADE_INCREMENT and ITEMS_SPRITE_NAME each hold six entries, one
    /// per ItemType value 0 to 5 in enum order.
    /// </summary>
    public static readonly float[] ITEMS_INIT_VALUE = new float[]{9537,9537,9537,9542,9532,9532};

    public static readonly float[] ITEMS_UPGRADE_INCREMENT = new float[]{5,0.5f,0.5f,0.5f,0.5f,0.5f};

    public static readonly string[] ITEMS_SPRITE_NAME=new string[]{"datou1_SCORE",
                                                            "datou12_shuang-",
                                                            "datou1_CITIE",
                                                            "datou1_DUN",
                                                            "datou12_0009_yinshen",
                                                            "datou1_JIAUS"                                                     
    };

    //连击状态的spine动画状态名称
    public static string COMBO_STATE_FIRST = "lianji-chuxian";
    /// <summary>
    /// Combo animation state names are plain static strings, not const, so they stay assignable at
    /// runtime.
    /// </summary>
    public static string COMBO_STATE_SCORE_UP = "lianji-defeng";
    public static string COMBO_STATE_TRANSITION = "lianji-putong";
    public static string COMBO_STATE_NORMAL = "lianji-putonglianji";
    public static string COMBO_STATE_HIDE = "lianji-xiaoshi";
    //spine动画
    public static readonly string[] SPINE_INVINCIBLE_SPRINT = new string[]{"09go5","09go5", "09go5","09go9",
                                                                    "09go6","09go7",
                                                                    "09go8","09go10",
                                                                    "09go7"
                                                                };
    /// <summary>
    /// Valid indexes are 0 to 3 for SPINE_READY_GO and 0 to 4 for SPINE_BRUSH_PAST;
    /// SPINE_INVINCIBLE_SPRINT above has nine entries, some of them repeated.
    /// </summary>
    public static readonly string[] SPINE_READY_GO = new string[]{
        "go1",
        "go2",
        "go3",
        "go4"
    };
    public static readonly string[] SPINE_BRUSH_PAST = new string[]{"00shan",
                                                                 "01shan",
                                                                 "02shan",
                                                                 "03shan",
                                                                 "04shan"
    };
    /// <summary>
    /// Seven names, matching the seven GameSpineType values 0 to 6 in order.
    /// </summary>
    public static readonly string[] SPINE_SPECIAL = new string[]{"15jia50",
                                                          "15jia100",
                                                          "15jia150",
                                                          "10jiasu",
                                                          "11feiche",
                                                          "12feiyue",
                                                        "13cjfy"
    };

    public const string SPINE_STATE_LIFE_IDLE = "Idle";
    public const string SPINE_STATE_LIFE_EXPLODE = "xiang-xiaoshi";

    //物品类型
    public enum ItemType
    {
        /// <summary>
        /// Explicit values 0 to 5 line up with positions in the six-entry item arrays above.
        /// </summary>
        RewardScore = 0,
        DoubleReward = 1,
        Magnet = 2,
        Shield = 3,
        Hiding = 4,
        InvincibleSprint = 5
    }

    //spine类型
    public enum GameSpineType
    {
        Score_50 = 0,
        Score_100 = 1,
        Score_150 = 2,
        Sprint = 3,
        Stunt = 4,
        Fly = 5,
        SuperFly = 6,
    }

    //每日签到奖励类型
    [System.Serializable]
    public enum DailyRewardType
    {
        /// <summary>
        /// Eight values, 0 to 7, matching the eight descriptions in DAILY_REWARD_TYPE_DESCRIBE in
        /// order; DailyMissionManager.DailyMissionReward.RewardType uses this enum.
        /// </summary>
        Coins = 0,
        TowerDefanceMissile = 1,    //炮弹
        EndlessStartSprints = 2,
        EndlessRadars = 3,
        EndlessComboLastTimes = 4,
        EndlessScoreAddition = 5,
        Car3 = 6,                   //74车
        Pet1 = 7                    //土拨鼠
    }
    //每日签到奖励道具及数量
    public static readonly string[] DAILY_REWARD_TYPE_DESCRIBE = new string[]{"Coins",
                                                                        "Screen Bomb",
                                                                        "Sprint",
                                                                        "Radar Scan",
                                                                        "Combo potion",
                                                                        "Score potion",
                                                                         "Mini Tank",
                                                                          "Pet Groundhog" };

    /// <summary>
    /// Seven {reward type, amount} rows; every first-column value lies within DailyRewardType's 0
    /// to 7 range.
    /// </summary>
    public static readonly int[,] DAILY_REWARD_DATA_FIRST_7_DAY = new int[,] {  {0,10027},{7,9527},{2,9529},
                                                                                {0,11027},{3,9530},{0,12027},
                                                                                {6,9527}};

    /// <summary>
    /// Same seven-row shape as the first-seven-day table, with a different mix of types that also
    /// stays within 0 to 7.
    /// </summary>
    public static readonly int[,] DAILY_REWARD_DATA = new int[,] {  {0,10027},{2,9529},{4,9530},
                                                                    {0,11027},{5,9530},{0,12027},
                                                                    {1,9529}};
    public const int DAILY_REWARD_TOTAL_DAYS = 9534;
    //联网中提示
    public static readonly string[] CONNECT_SERVER_FAILED_STR = new string[]{"Connecting ,please be patient...",
                                                                        "Failed to connect server,please check the network!",
                                                                        "Time error!",
                                                                        "Disconnect to the server!",
                                                                        "Unknown error!"};

    //无尽模式道具
    public enum EndlessItems
    {
        /// <summary>
        /// None is the last value, 5, past the five priced items in ENDLESS_ITEMS_COST.
        /// </summary>
        RandomAddtion = 0,
        StartSprint = 1,
        Radar = 2,
        ComboLastTime = 3,
        ScoreAddition = 4,
        None = 5
    }

    /// <summary>
    /// Five prices for EndlessItems values 0 to 4; None has no entry.
    /// </summary>
    public static readonly int[] ENDLESS_ITEMS_COST = new int[] { 11027,11527,12527,13027,12727 };


    //随机物品消耗,加成
    public static readonly float[] RANDOM_ADDTION_RATE = new float[]{0.15f,0.3f,0.45f,0.6f,0.75f,0.9f,1.0f};
    //加成类型
    public enum AddtionType
    {
        /// <summary>
        /// None, value 3, has no entry in ADDTION_DESCRIBE, which covers values 0 to 2.
        /// </summary>
        CoinsAddition=0,
        ScoreAddition=1,
        ScoreAndCoinsAddition=2,
        None=3
    }
    /// <summary>
    /// Three texts indexed by AddtionType value; each contains a literal $$.
    /// </summary>
    public static readonly string[] ADDTION_DESCRIBE = new string[]{"Increase $$ Coins",
                                                                "Increase $$ Score",
                                                                "Increase $$ Score & Coins"
    };
    /// <summary>
    /// Four NGUI colour tags in [RRGGBB] form; ROLES_ADDITION_QUALITY_ID and
    /// RANDOM_ADDTION_QUALITY_ID hold indexes 0 to 3 into it.
    /// </summary>
    public static readonly string[] ADDTION_QUALITY=new string[]{
        "[228B22]",
        "[0000FF]",
        "[9932CC]",
        "[EE5C42]",

    };
    /// <summary>
    /// RANDOM_ADDTION_RATE, RANDOM_ADDTION_QUALITY_ID, RANDOM_ADDTION_TYPE and RANDOM_ADDITION_DATA
    /// all have seven entries that line up by index. The rates climb by 0.15 from 0.15 to 0.9, and
    /// the last rate is 1.0.
    /// </summary>
    public static readonly int[] RANDOM_ADDTION_QUALITY_ID=new int[]{
        0,
        1,
        2,
        0,
        1,
        2,
        3
    };
    /// <summary>
    /// Three coin entries, three score entries, then one combined entry, matching the quality ids
    /// 0, 1, 2 repeated and a final 3.
    /// </summary>
    public static readonly AddtionType[] RANDOM_ADDTION_TYPE = new AddtionType[]{
        AddtionType.CoinsAddition,
        AddtionType.CoinsAddition,
        AddtionType.CoinsAddition,
        AddtionType.ScoreAddition,
        AddtionType.ScoreAddition,
        AddtionType.ScoreAddition,
        AddtionType.ScoreAndCoinsAddition
    };
    /// <summary>
    /// The amounts follow the same grouping: 5, 10 and 15 for coins, again for score, then 15 for
    /// the combined entry.
    /// </summary>
    public static readonly float[] RANDOM_ADDITION_DATA=new float[]{5f,10f,15f,5f,10f,15f,15f        
    };

    /// <summary>
    /// 第一次安装首次奖励
    /// </summary>
    public static readonly int[] TIME_REWARD_TIME = new int[] { 9827, 10127, 10727, 11327, 13127 };

    /// <summary>
    /// Dimensions are [5, 2, 2]: five slots matching TIME_REWARD_TIME's five entries, each holding
    /// two number pairs.
    /// </summary>
    public static readonly int[,,] TIME_REWARD_LIST = new int[,,]{
                                                                    {
                                                                        {0,9827},{5,9528}
                                                                    },
                                                                {
                                                                        {0,10027},{2,9528}
                                                                    },
                                                                    {
                                                                        {0,10327},{4,9528}
                                                                    },
                                                                    {
                                                                        {0,10527},{3,9528}

                                                                    },
                                                                    {
                                                                        {0,10527},{4,9529}
                                                                    }};

}
