/*
 * Keeps the player's saved progress in static fields and mirrors each change into Unity
 * PlayerPrefs. Most numbers are held plus SALT, so a stored SALT means zero and callers subtract
 * SALT to get real values. Init must run first: it reads the keys once, applies the day-based
 * resets and the version step, and on a first start writes the opening defaults and asks the cloud
 * leaderboard for a name and best score. After that, each Update or Set method assigns a field and
 * writes its key in the same call. Bools are stored as two marker ints through GetBool and
 * SetBool.
 */
using UnityEngine;
using System;

/// <summary>
/// 每一次更新数据，都要存储到本地.
/// 数据加一个下往上偏移的值.
/// </summary>
[SerializeField]
public class PlayerData
{
    /// <summary>
    /// PlayerPrefs key names. Indexed entries append the index, and sometimes a column, to these
    /// strings, so "level_data" for level 2, column 0 becomes "level_data20".
    /// </summary>
    private const string IS_FIRST_START = "is_first_start";
    private const string POWER = "power";
    private const string COINS = "coins";
    private const string LEVEL_KEYS = "level_keys";
    private const string IS_INFINITE_POWER = "is_infinite_power";
    private const string IS_SOUND_ON = "is_sound_on";
    private const string IS_MUSIC_ON = "is_music_on";
    private const string ITEMS_UPGRADE_LEVELS = "items_upgrade_levels";
    private const string LEVEL_DATA = "level_data";
    private const string LAST_UPDATE_POWER_TIME = "last_update_power_time";
    private const string POWER_REMAINDER_SECENDS = "power_remainder_secends";
    private const string ROLES_DATA = "roles_data";
    private const string CARS_DATA = "cars_data";
    private const string PETS_DATA = "pets_data";
    private const string LAST_CHOSE_ROLE_ID = "last_chose_role_id";
    private const string LAST_CHOSE_CAR_ID = "last_chose_car_id";
    private const string LAST_CHOSE_PET_ID = "last_chose_pet_id";
    private const string IS_VIP = "is_vip";
    private const string VIP_START_ENDLESS_TIME = "vip_start_endless_time";
    private const string IS_VIP_LOTTERY = "is_vip_lottery";
    private const string LAST_VIP_DAY = "last_vip_day";
    private const string LAST_VIP_REWARD_DAY = "last_vip_reward_day";
    private const string LAST_SIGN_DAY = "last_sign_day";
    private const string DAILY_REWARD_PROGRESS = "daily_reward_progress";
    private const string HLSERVER_LASTSIGNDAY = "hlserver_lastsignday";
    private const string ENDLESS_RADARS = "endless_radars";
    private const string ENDLESS_START_SPRINTS = "endless_start_sprints";
    private const string ENDLESS_COMBO_LAST_TIMES = "endless_combo_last_times";
    private const string ENDLESS_SCORE_ADDITION = "endless_score_addition";
    private const string ENDLESS_BEST_SCORE = "endless_best_score";
    private const string PLAYER_NAME = "player_name";
    private const string IS_BUY_NEW_GUY_GIFT = "is_buy_new_guy_gift";
    private const string STAR_REWARD_LEVEL = "star_reward_level";
    private const string IS_GUIDING = "is_guiding";
    private const string GUIDE_ID = "guide_id";
    private const string RANK_DATA = "rank_data";
    private const string PET_LOTTERY_CARDS = "pet_lottery_cards";
    private const string LOTTERY_FREE_TIME = "lottery_free_time";
    private const string TIME_REWARD_LAST_DAY = "time_reward_last_day";
    private const string TIME_REWARD_PROGRESS = "time_reward_progress";
    private const string TIME_REWARD_INTERVAL = "time_reward_interval";
    private const string TIME_REWARD_GET_TIME_POINT = "time_reward_get_time_point";
    private const string DAILY_ACTIVENESS = "daily_activeness";
    private const string CURRENT_ACTIVESS = "current_activess";
    private const string DAILY_MISSION_PROGRESS_ARR = "daily_mission_progress_arr";
    private const string IS_GET_BIG_MAP_GIFT = "is_get_big_map_gift";
    private const string COST_MONEY = "cost_money";
    private const string MAIL_REWARD_JSON = "mail_reward_json";
    private const string BIG_MAP_GIFT_AMOUNT = "big_map_gift_amount";
    private const string AVATAR_ID = "avatar_id";
    private const string ARENA_SCORE = "arena_score";
    private const string ARENA_RANKING = "arena_ranking";
    private const string CHALLENGE_TIMES = "challenge_times";
    private const string CHALLENGE_TIMES_VIP = "challenge_times_vip";
    private const string HLSERVER_LASTARENADAY = "hlserver_lastarenaday";
    private const string ARENA_INERVAL_TIME = "arena_inerval_time";
    private const string ARENA_PLAYERS = "arena_players";
    /// <summary>
    /// Suffixes added after ARENA_PLAYERS and a slot index, so slot 0's name is stored under
    /// "arena_players0name"; AVATAR_ID is reused the same way for each slot's avatar.
    /// </summary>
    private const string ARENA_PLAYERS_NAME = "name";
    private const string ARENA_PLAYERS_RANKING = "ranking";
    private const string ARENA_PLAYERS_SCORE = "score";
    private const string ARENA_PLAYERS_NEED_CAR_QUALITY = "needcarquality";
    private const string TOWER_DEFANCE_SHEILD = "tower_defance_sheild";
    private const string TOWER_DEFANCE_MISSILE = "tower_defance_missile";
    private const string VERSION = "version";


    private const string PETS_FOOD = "pets_food";
    private const string PETS_HATCH_TIME = "pets_hatch_time";
    private const string IS_PET_HATCH = "is_pet_hatch";
    private const string PETS_FEED_PROGRESS = "pets_feed_progress";




    private const string MOON_CAKE = "moon_cake";
	private const string IS_LIKE_FACEBOOK = "is_like_facebook";
	private const string GET_FREE_COIN_TIMES = "get_free_coin_times";
	private const string INVITE_FRIENDS = "invite_friends";
	private const string FACEBOOK_SHARE = "facebook_share";
	private const string IS_RATE = "is_rate";
	private const string IS_GET_FIRST_SEVEN_DAY_REWARD = "is_get_first_seven_day_reward";
	private const string CHRISTMAS_TREE = "christmas_tree";
	/// <summary>
	/// Offset added to stored numbers. Coins of SALT + 150 means 150 coins, which is why
	/// IsCoinsEnough, GetItemsUpgradelevel and GetCarAbilityLevel subtract it.
	/// </summary>
	public const int SALT = 9527;
	/// <summary>
	/// Marker ints written by SetBool; GetBool treats only VARIATE_TURE as true.
	/// </summary>
	public const int VARIATE_FAlSE = 9527; 
	public const int VARIATE_TURE = 9528;
    /// <summary>
    /// Level states. State minus SALT is a bit mask read by IsMissionComplete: LEVEL_UNLOCK gives
    /// 0, LEVEL_STAR_1 gives 1, LEVEL_STAR_2_T2 gives 3, LEVEL_STAR_2_T3 gives 5 and LEVEL_STAR_3
    /// gives 7, so the star count from GetLevelStars equals the number of set bits. Some of these
    /// are also reused elsewhere as plain salted amounts, such as the pet feed threshold.
    /// </summary>
    public const int LEVEL_LOCKED = 9526;
	public const int LEVEL_UNLOCK = 9527;
	public const int LEVEL_STAR_1 = 9528;
    public const int LEVEL_STAR_2_T2 = 9530;
    public const int LEVEL_STAR_2_T3 = 9532;
    public const int LEVEL_STAR_3 = 9534;
    /// <summary>
    /// Column indices into LevelData's second dimension; the same digit also ends the level's
    /// PlayerPrefs key.
    /// </summary>
    public const int LEVEL_DATA_STATE = 0;
    public const int LEVEL_DATA_SCORE = 1;

    public const int CARS_UNLOCK = 9528;

    /// <summary>
    /// These initial values only hold until Init overwrites them from PlayerPrefs.
    /// </summary>
    public static bool IsFirstStart = false;
    public static int Power = SALT;
    public static int Coins = SALT;
    public static bool IsInfinitePower = false;
    public static bool IsSoundOn = true;
    public static bool IsMusicOn = true;
    /// <summary>
    /// ItemsAbility is never stored; it is rebuilt from ItemsUpgradeLevels in Init and in
    /// UpdateItemsUpgradeLevel.
    /// </summary>
    public static int[] ItemsUpgradeLevels = new int[(int)PlayerBuildings.Count];
    public static float[] ItemsAbility = new float[(int)PlayerBuildings.Count];
    /// <summary>
    /// One row per level: column LEVEL_DATA_STATE holds a LEVEL_* state and column LEVEL_DATA_SCORE
    /// a salted score.
    /// </summary>
    public static int[,] LevelData = new int[(int)Level.Count, 2];
    /// <summary>
    /// Holds DateTime.Now ticks. It is stored as a string because a long does not fit PlayerPrefs'
    /// int storage; the SALT default only applies before anything is written.
    /// </summary>
    public static long LastUpdatePowerTime = SALT;
    public static int PowerRemaindertSecends = SALT;
    public static int[] RolesData = new int[5];//0 female policeman 1 man policeman 2 female worker 3 man worker 4 vip youth
    /// <summary>
    /// Column 0 doubles as the lock flag: LEVEL_LOCKED there means the car is locked (IsCarLocked),
    /// and UnlockCar sets all four columns to SALT, which is level 0.
    /// </summary>
    public static int[,] CarsData = new int[9, 4];//speed dur attack charge
    public static int[] PetsData = new int[6];//0 mixed breed 1 corgi 2 golden hair 3 chihuahua 4 greyhound  5 Alaska
    public static int LastChoseRoleId = SALT;
    public static int LastChoseCarId = SALT;
    public static int LastChosePetId = SALT;

    public static bool IsVip = false;
    public static int VipStartEndlessTime = SALT;
    public static bool IsVipLottery = false;
    /// <summary>
    /// A day number plus SALT, built in Init from DateTime.Today. It is stored as a string because
    /// it is a double.
    /// </summary>
    public static double LastVipDay = SALT;
    private const string NONE_MAIL_STR = "[]";
    public static double[] LastVipRewardDay = new double[2];

    public static double LastSignDay = SALT;
    public static int HLServer_LastSignDay = SALT;
    public static int DailyRewardProgress = SALT;
    public static int EndlessRadars = SALT;
    public static int EndlessStartSprints = SALT;
    public static int EndlessComboLastTimes = SALT;
    public static int EndlessScoreAddition = SALT;
    public static int EndlessBestScore = SALT;
    public static string PlayerName = null;
    //新手礼包.
    public static bool IsBuyNewGuyGift = false;
    public static int StarRewardLevel = SALT;
    public static bool IsGuiding = true;
    /// <summary>
    /// One flag per guide id, saved under "guide_id" plus the index.
    /// </summary>
    public static bool[] GuideId = new bool[100];
    /// <summary>
    /// Set by Init so that a second call returns at once; ClearData does not reset it.
    /// </summary>
    public static bool IsInit = false;
    public static string RankData = "";

    public static int PetLotteryCards = SALT;
    public static long LotteryFreeTime = SALT;

    public static double TimeRewardLastDay = SALT;
    public static int TimeRewardProgress = SALT;
    public static int TimeRewardInterval = SALT;
    public static int TimeRewardGetTimePoint = SALT;


    public static int DailyActiveness = SALT;
    public static int CurrentActivess = SALT;

    public static int[] DailyMissionProgressArr = new int[9];

    public static bool IsGetBigMapGift = false;
    public static int BigMapGiftAmount = SALT;

    public static float CostMoney = SALT;
    /// <summary>
    /// JSON array text of pending mail rewards. The exact text NONE_MAIL_STR means no mail, and
    /// GetMailRewardCount tests for it by string equality.
    /// </summary>
    public static string MailRewardJson = NONE_MAIL_STR;

    public static int AvatarId = SALT;

    public static int ArenaScore = SALT;
    public static int ArenaRanking = SALT;
    public static int ChallengeTimes = SALT;
    public static int ChallengeTimesVIP = SALT;
    public static int HLServer_LastArenaDay = SALT;
    public static long ArenaInervalTime = SALT;
    /// <summary>
    /// Filled by Init and replaced as a whole by UpdateArenaPlayers.
    /// </summary>
    public static ArenaPlayer[] ArenaPlayers = new ArenaPlayer[GameConfig.ARENA_PLAYERS_NUM];

    public static int TowerDefanceSheild = SALT;
    public static int TowerDefanceMissile = SALT;


    //宠物升级
    public static int[] PetsFood = new int[4];
    public static double[] PetsHatchTime = new double[(int)MaxPets.Count];
    public static bool[] IsPetHatch = new bool[(int)MaxPets.Count];
    public static int[] PetsFeedProgress = new int[(int)MaxPets.Count];

    /// <summary>
    /// This key is read and written only through getDeviceUid and updateDeviceUid, not by Init.
    /// </summary>
    private const string DEVICE_UID = "DvUid";
    /// <summary>
    /// Read in Init with a default of 0, so a fresh install also differs from CURRENT_VERSION and
    /// goes through CompareVersion.
    /// </summary>
    private static int Version;

    //社交分享界面
    public static int[] MoonCake = new int[4];
    public static bool IsLikeFacebook = false;
    public static int GetFreeCoinTimes = SALT;
    public static int InviteFriends = SALT;
    public static int FacebookShare = SALT;
    public static bool IsRate = false;
    public static bool IsGetFirstSevenDayReward = false;

    //圣诞节红包活动.
    public static int ChristmasTree = SALT;


    /// <summary>
    /// Changing this makes CompareVersion run its one-time step on the next Init for every existing
    /// save.
    /// </summary>
    private const int CURRENT_VERSION = 102;


    /// <summary>
    /// Returns a fixed fallback literal when no uid has been stored yet.
    /// </summary>
    public static string getDeviceUid()
    {
        return PlayerPrefs.GetString(DEVICE_UID, "ysk");
    }

    public static void updateDeviceUid(string uid)
    {
        PlayerPrefs.SetString(DEVICE_UID, uid);
    }

    /// <summary>
    /// Loads all saved state into the static fields, in an order later steps rely on. Cars, roles,
    /// pets, levels and daily reward progress are loaded before CompareVersion, which reads them.
    /// Day-based resets write their new values straight back to PlayerPrefs. On a first start, the
    /// defaults are then written over what was loaded.
    /// </summary>
    public static void Init()
    {
        if (IsInit) return;
        MainUIMediator.Instance.InitCloud();
        IsInit = true;
        // A missing key means a new install, so the default is true; the first-start block at the
        // end writes false.
        IsFirstStart = GetBool(IS_FIRST_START, true);
        Power = PlayerPrefs.GetInt(POWER, SALT);
        Coins = PlayerPrefs.GetInt(COINS, SALT);
        IsInfinitePower = GetBool(IS_INFINITE_POWER, false);
        // No default is passed, so GetBool's own default of true applies and sound and music start
        // on.
        IsSoundOn = GetBool(IS_SOUND_ON);
        IsMusicOn = GetBool(IS_MUSIC_ON);
        // The audio player is told the loaded state here. Later changes go through UpdateIsSoundOn
        // and UpdateIsMusicOn, which do the same.
        AudioPlayer.instance.updateSoundState(IsSoundOn);
        AudioPlayer.instance.updateMusicState(IsMusicOn);
        //建筑物.
        for (int i = 0; i < (int)PlayerBuildings.Count; ++i)
        {
            ItemsUpgradeLevels[i] = PlayerPrefs.GetInt(ITEMS_UPGRADE_LEVELS + i, SALT);
            // Ability grows linearly with level: a stored level of SALT + 3 gives three increments
            // on top of the item's initial value. This formula must stay in step with
            // UpdateItemsUpgradeLevel, which repeats it.
            ItemsAbility[i] = (ItemsUpgradeLevels[i] - SALT) * GameConfig.ITEMS_UPGRADE_INCREMENT[i]
                + GameConfig.ITEMS_INIT_VALUE[i];
        }
        //关卡.
        for (int i = 0; i < (int)Level.Count; ++i)
        {
            // The key is the prefix, the level index and the column, so level 2's state is read
            // from "level_data20". Levels with no saved state default to LEVEL_LOCKED.
            LevelData[i, LEVEL_DATA_STATE] = PlayerPrefs.GetInt(LEVEL_DATA + i + LEVEL_DATA_STATE, LEVEL_LOCKED);
            LevelData[i, LEVEL_DATA_SCORE] = PlayerPrefs.GetInt(LEVEL_DATA + i + LEVEL_DATA_SCORE, SALT);
            // Levels open one after another, so the last open level in index order becomes the
            // current level; with every level won, that is the last one.
            if (LevelData[i, LEVEL_DATA_STATE] != LEVEL_LOCKED)
            {
                Player.CurrentLevel = i;
            }
        }
        // UpdateLastUpdatePowerTime writes its value without any offset, so it is read back as it is.
        LastUpdatePowerTime = long.Parse(PlayerPrefs.GetString(LAST_UPDATE_POWER_TIME, SALT.ToString()));
        // Kept salted like most counters; SALT means no seconds are left over.
        PowerRemaindertSecends = PlayerPrefs.GetInt(POWER_REMAINDER_SECENDS, SALT);
        for (int i = 0; i < 9; ++i)
        {
            for (int j = 0; j < 4; ++j)
            {
                // Every ability slot of a car with no saved value reads as LEVEL_LOCKED, though
                // only column 0 is checked by IsCarLocked.
                CarsData[i, j] = PlayerPrefs.GetInt(CARS_DATA + i + j, LEVEL_LOCKED);
            }
        }
        LastChoseCarId = PlayerPrefs.GetInt(LAST_CHOSE_CAR_ID, SALT);
        // Player holds the raw index, so SALT is removed here; with nothing saved, car 0 is
        // chosen.
        Player.ChoseCarId = LastChoseCarId - SALT;
        for (int i = 0; i < RolesData.Length; ++i)
        {
            // Roles with no saved value read as locked, as cars do.
            RolesData[i] = PlayerPrefs.GetInt(ROLES_DATA + i, LEVEL_LOCKED);
        }

        LastChoseRoleId = PlayerPrefs.GetInt(LAST_CHOSE_ROLE_ID, SALT);
        Player.ChoseRoleId = LastChoseRoleId - SALT;

        for (int i = 0; i < (int)MaxPets.Count; ++i)
        {
            // Pets with no saved value read as locked. PetBrokenEgg later writes SALT, which
            // unlocks a pet at level 0.
            PetsData[i] = PlayerPrefs.GetInt(PETS_DATA + i, LEVEL_LOCKED);
        }
        LastChosePetId = PlayerPrefs.GetInt(LAST_CHOSE_PET_ID, SALT);
        Player.ChosePetId = LastChosePetId - SALT;

        IsVip = GetBool(IS_VIP, false);
        // Day numbers are doubles, so they are stored as strings and parsed back; the default
        // SALT.ToString() parses to SALT.
        LastVipDay = double.Parse(PlayerPrefs.GetString(LAST_VIP_DAY, SALT.ToString()));
        for (var i = 0; i < LastVipRewardDay.Length; ++i)
        {
            LastVipRewardDay[i] = double.Parse(PlayerPrefs.GetString(LAST_VIP_REWARD_DAY + i, SALT.ToString()));
        }

        LastSignDay = double.Parse(PlayerPrefs.GetString(LAST_SIGN_DAY, SALT.ToString()));
        var date = DateTime.Today;
        // The ticks of today's midnight become a span, so TotalDays is a whole day count. Every
        // stored day value in this class is that count plus SALT.
        var timespan = new TimeSpan(date.Ticks);
        // The VIP refresh runs only for a VIP whose LastVipDay equals LastSignDay. Otherwise
        // IsVipLottery and VipStartEndlessTime keep their field defaults of false and SALT.
        if (IsVip && LastVipDay == LastSignDay)
        {
            //充值月卡.
            if (timespan.TotalDays + SALT > LastVipDay)
            {
                //月卡过期.
                UpdateVipStartEndlessTime(SALT + 2);
                // When today's count plus SALT is past LastVipDay, the day's VIP allowances are
                // refilled: VipStartEndlessTime becomes SALT + 2, which is two after the offset,
                // and the lottery flag is set.
                UpdateIsVipLottery(true);
                // Moving LastVipDay to today makes the refill run once per day. Example: with
                // LastVipDay = N + SALT, a launch on day N + 1 refills, and any later launch that
                // day fails the test and loads the saved allowances instead.
                UpdateLastVipDay(timespan.TotalDays + SALT);
            }
            else
            {
                //月卡有效.
                IsVipLottery = GetBool(IS_VIP_LOTTERY, false);
                // Later launches on the same day keep the allowances already used.
                VipStartEndlessTime = PlayerPrefs.GetInt(VIP_START_ENDLESS_TIME, SALT);
            }
        }
        //引导.
        for (int i = 0; i < GuideId.Length; ++i)
        {
            // A guide id with no saved flag reads as true, through GetBool's default.
            GuideId[i] = GetBool(GUIDE_ID + i);
        }
        // While this guide condition holds, each Init sets the Life of the first car entry in the
        // car table to 1.
        if (GuideManager.Instance.CheckGuide((int)GuideConditionType.Condition_BuildCar))
        {
            DTCarsData.Instance.carsData[0].Life = 1;
        }


        //每日登陆数据.
        DailyRewardProgress = PlayerPrefs.GetInt(DAILY_REWARD_PROGRESS, SALT);
        // Kept salted like the other daily counters.
        HLServer_LastSignDay = PlayerPrefs.GetInt(HLSERVER_LASTSIGNDAY, SALT);
        //无尽模式.
        EndlessRadars = PlayerPrefs.GetInt(ENDLESS_RADARS, SALT);
        EndlessComboLastTimes = PlayerPrefs.GetInt(ENDLESS_COMBO_LAST_TIMES, SALT);
        EndlessStartSprints = PlayerPrefs.GetInt(ENDLESS_START_SPRINTS, SALT);
        EndlessScoreAddition = PlayerPrefs.GetInt(ENDLESS_SCORE_ADDITION, SALT);
        EndlessBestScore = PlayerPrefs.GetInt(ENDLESS_BEST_SCORE, SALT);
        // Empty when no name has been saved; the first-start leaderboard reply may fill it.
        PlayerName = PlayerPrefs.GetString(PLAYER_NAME, string.Empty);
        //新手礼包.
        IsBuyNewGuyGift = GetBool(IS_BUY_NEW_GUY_GIFT, false);
        //星星奖励诱导.
        StarRewardLevel = PlayerPrefs.GetInt(STAR_REWARD_LEVEL, LEVEL_LOCKED);
        IsGuiding = GetBool(IS_GUIDING);

        RankData = PlayerPrefs.GetString(RANK_DATA, "");

        PetLotteryCards = PlayerPrefs.GetInt(PET_LOTTERY_CARDS, SALT);
        // Stored as a string because it is a long.
        LotteryFreeTime = long.Parse(PlayerPrefs.GetString(LOTTERY_FREE_TIME, SALT.ToString()));

        // A day number plus SALT; the daily reset below compares against it.
        TimeRewardLastDay = double.Parse(PlayerPrefs.GetString(TIME_REWARD_LAST_DAY,SALT.ToString()));
        DailyActiveness = PlayerPrefs.GetInt(DAILY_ACTIVENESS, SALT);

        CurrentActivess = PlayerPrefs.GetInt(CURRENT_ACTIVESS, SALT);
        for (int i = 0; i < DailyMissionProgressArr.Length; ++i)
        {
            // Each mission's progress has its own key, "daily_mission_progress_arr" plus the
            // index, and defaults to SALT.
            DailyMissionProgressArr[i] = PlayerPrefs.GetInt(DAILY_MISSION_PROGRESS_ARR + i, SALT);
        }
        IsGetBigMapGift = GetBool(IS_GET_BIG_MAP_GIFT, false);

        BigMapGiftAmount = PlayerPrefs.GetInt(BIG_MAP_GIFT_AMOUNT, SALT);
        // When a new day has started after TimeRewardLastDay, the day's counters are reset and
        // saved: daily missions, the time reward, the big map gift, and the free coin, invite and
        // share counts. Example: with TimeRewardLastDay = N + SALT, a launch on day N + 1 resets,
        // and the new value N + 1 + SALT blocks a second reset that day. A fresh install holds
        // SALT, so it resets too.
        if (timespan.TotalDays + SALT > TimeRewardLastDay)
        {
            ResetDailyMission();
            UpdateTimeRewardLastDay(timespan.TotalDays + SALT);
            UpdateTimeRewardInterval(SALT);
            UpateteTimeRewardProgress(SALT);
            UpdateIsGetBigMapGift(false);
            // Refills the gift amount with LEVEL_STAR_2_T2, which is SALT + 3; it is used here
            // only as a salted amount.
            UpdateBigMapGiftAmount(LEVEL_STAR_2_T2);
            // These three calls write PlayerPrefs now. The social block further down reads the
            // same keys back, so the reset values are kept.
            UpdateGetFreeCoinTimes(SALT);
            UpdateInviteFriends(SALT);
            UpdateFacebookShare(SALT);
        }
        else
        {
            // On the same day, the saved time reward counters are kept.
            TimeRewardInterval = PlayerPrefs.GetInt(TIME_REWARD_INTERVAL, SALT);
            TimeRewardProgress = PlayerPrefs.GetInt(TIME_REWARD_PROGRESS, SALT);
        }
        // Reset to SALT on every Init, whatever the day.
        UpdateTimeRewardGetTimePoint(SALT);

        // Stored as a float, with SALT as the default.
        CostMoney = PlayerPrefs.GetFloat(COST_MONEY, SALT);

        MailRewardJson = PlayerPrefs.GetString(MAIL_REWARD_JSON, NONE_MAIL_STR);
        AvatarId = PlayerPrefs.GetInt(AVATAR_ID, SALT);

        ArenaScore = PlayerPrefs.GetInt(ARENA_SCORE, SALT);
        ArenaRanking = PlayerPrefs.GetInt(ARENA_RANKING, SALT);
        ChallengeTimes = PlayerPrefs.GetInt(CHALLENGE_TIMES, SALT);
        ChallengeTimesVIP = PlayerPrefs.GetInt(CHALLENGE_TIMES_VIP, SALT);
        HLServer_LastArenaDay = PlayerPrefs.GetInt(HLSERVER_LASTARENADAY, SALT);
        ArenaInervalTime = long.Parse(PlayerPrefs.GetString(ARENA_INERVAL_TIME, SALT.ToString()));

        // Each slot's five values come from keys built from the prefix, the index and a suffix.
        // Slots that were never saved become an empty name with salted zeros.
        for (int i = 0; i < GameConfig.ARENA_PLAYERS_NUM; ++i)
            ArenaPlayers[i] = new ArenaPlayer(PlayerPrefs.GetString(ARENA_PLAYERS + i + ARENA_PLAYERS_NAME, string.Empty),
                                              PlayerPrefs.GetInt(ARENA_PLAYERS + i + ARENA_PLAYERS_RANKING, SALT),
                                              PlayerPrefs.GetInt(ARENA_PLAYERS + i + ARENA_PLAYERS_SCORE, SALT),
                                              PlayerPrefs.GetInt(ARENA_PLAYERS + i + ARENA_PLAYERS_NEED_CAR_QUALITY, SALT),
                                              PlayerPrefs.GetInt(ARENA_PLAYERS + i + AVATAR_ID, SALT));


        // Defaults to LEVEL_STAR_1, which is SALT + 1.
        TowerDefanceSheild = PlayerPrefs.GetInt(TOWER_DEFANCE_SHEILD, LEVEL_STAR_1);
        TowerDefanceMissile = PlayerPrefs.GetInt(TOWER_DEFANCE_MISSILE, LEVEL_STAR_1);

        // A default of 0 never equals CURRENT_VERSION, so saves without a version key go through
        // CompareVersion.
        Version = PlayerPrefs.GetInt(VERSION, 0);

        ///宠物升级相关.
        for (int i = 0; i < PetsFood.Length; ++i)
            PetsFood[i] = PlayerPrefs.GetInt(PETS_FOOD + i, SALT);
        for (int i = 0; i < PetsHatchTime.Length; ++i)
        {
            // Hatch times are doubles, so they are kept as strings.
            PetsHatchTime[i] = double.Parse(PlayerPrefs.GetString(PETS_HATCH_TIME + i, SALT.ToString()));
            IsPetHatch[i] = GetBool(IS_PET_HATCH + i, false);
            PetsFeedProgress[i] = PlayerPrefs.GetInt(PETS_FEED_PROGRESS + i, SALT);
        }

        // Loaded before CompareVersion, which may set it to true through
        // UpdateIsGetFirstSevenDayReward.
        IsGetFirstSevenDayReward = GetBool(IS_GET_FIRST_SEVEN_DAY_REWARD, false);

        // Runs at this point because its checks read pets, roles, cars, levels and daily reward
        // progress, all of which are loaded above.
        CompareVersion();

        //社交分享界面.
        for (int i = 0; i < MoonCake.Length; ++i)
        {
            // Four slots, each under "moon_cake" plus the index, defaulting to SALT.
            MoonCake[i] = PlayerPrefs.GetInt(MOON_CAKE + i, SALT);
        }

        IsLikeFacebook = GetBool(IS_LIKE_FACEBOOK, false);
        GetFreeCoinTimes = PlayerPrefs.GetInt(GET_FREE_COIN_TIMES, SALT);
        InviteFriends = PlayerPrefs.GetInt(INVITE_FRIENDS, SALT);
        FacebookShare = PlayerPrefs.GetInt(FACEBOOK_SHARE, SALT);
        IsRate = GetBool(IS_RATE, false);

        ChristmasTree = PlayerPrefs.GetInt(CHRISTMAS_TREE, SALT);

        // On a first start, these defaults are written over the loaded values and saved: level
        // Easy opens with a zero score, power is set to 30 (SALT + 30), coins to zero, one car and
        // one role are unlocked, and pet food slot 0 is set to 5 (LEVEL_STAR_2_T3 is SALT + 5).
        if (IsFirstStart)
        {
            SetBool(IS_FIRST_START, false);
            //第一关默认解锁.
            LevelData[(int)Level.Easy, LEVEL_DATA_STATE] = LEVEL_UNLOCK;
            LevelData[(int)Level.Easy, LEVEL_DATA_SCORE] = SALT;
            Player.CurrentLevel = (int)Level.Easy;
            UpdateLevels((int)Level.Easy, LEVEL_DATA_STATE, LEVEL_UNLOCK);
            UpdateLevels((int)Level.Easy, LEVEL_DATA_SCORE, SALT);
            // The refill clock starts now. UpdatePower on the next line only restarts it when
            // power falls from the cap.
            UpdateLastUpdatePowerTime(DateTime.Now.Ticks);
            UpdatePower(SALT + 30);
            UpdateCoins(SALT);
            //第一辆车解锁.
            UnlockCar((int)Cars.PoliceCar);
            //第一个司机解锁.
            UnlockRole((int)Roles.PoliceMen);
            // These reset the saved choices to index 0 (SALT) after UnlockCar and UnlockRole
            // stored their own indices plus SALT. Player.ChoseCarId and Player.ChoseRoleId keep
            // the values those calls set.
            UpdateLastChoseRoleId(SALT);
            UpdateLastChoseCarId(SALT);
            UpdateLastChosePetId(SALT);
            SetBool(IS_GUIDING, true);
            UpdatePetsFood(0, LEVEL_STAR_2_T3);


            Action<string> handleRankData = null;
            handleRankData = (string json) =>
            {
                Debug.LogError("RequestCloudLeaderBoardsData: " + json);
                // A null reply leaves RankData, the name and the best score untouched.
                if (json == null)
                    return;
                // The raw reply is saved before it is parsed, so RankData holds it even when the
                // list is empty.
                UpdateRankData(json);
                var datas = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.JsonData>>(json);
                // The reply is a JSON array whose first entry has "n" and "s". An empty board (a
                // first start) leaves the name and score untouched.
                if (datas.Count == 0)
                    return;
                if (!string.IsNullOrEmpty((string)datas[0]["n"]))
                {
                    SetPlayerName((string)datas[0]["n"]);
                }
                // The cloud's score is plain; it replaces the saved EndlessBestScore, which is kept
                // plus SALT.
                UpdateEndlessBestScore((int)datas[0]["s"] + SALT);
            };
            // The reply is passed to handleRankData, which saves the name and best score through
            // SetPlayerName and UpdateEndlessBestScore.
            IvyCloud.Instance.RequestCloudLeaderBoardsData("endless", 0, 20, handleRankData);
        }
    }

    /// <summary>
    /// Does its work only when the saved version differs from CURRENT_VERSION. It saves the new
    /// version first, unlocks pets whose conditions now hold, resets daily reward progress to SALT,
    /// and sets the first seven day reward flag when the Corgi pet and the Munte car are both
    /// unlocked.
    /// </summary>
    private static void CompareVersion()
    {
        if (Version != CURRENT_VERSION)
        {
            //更新为最新版本号.
            PlayerPrefs.SetInt(VERSION, CURRENT_VERSION);
            // This loop runs before the reset below, so the Corgi check sees the loaded
            // DailyRewardProgress.
            for (int i = 0; i < (int)MaxPets.Count; ++i)
            {
                // UnlockPet only sets the hatch flag; PetsData stays LEVEL_LOCKED until
                // PetBrokenEgg.
                if (CanUnLockPet(i))
                    UnlockPet(i);
            }
            UpdateDailyRewardProgress(SALT);
            if (!IsPetLocked((int)Pets.Corgi) && !IsCarLocked((int)Cars.Munte))
            {
                UpdateIsGetFirstSevenDayReward(true);
            }

        }
    }

    //更新圣诞节树上拥有星星的数量.
    public static void UpdateChristmasTree(int treenum)
    {
        // Takes the new total, not a change.
        ChristmasTree = treenum;
        PlayerPrefs.SetInt(CHRISTMAS_TREE, ChristmasTree);
    }

    public static void UpdateIsGetFirstSevenDayReward(bool isget)
    {
        IsGetFirstSevenDayReward = isget;
        SetBool(IS_GET_FIRST_SEVEN_DAY_REWARD, IsGetFirstSevenDayReward);
    }
    public static void UpdateIsRate(bool israte)
    {
        IsRate = israte;
        SetBool(IS_RATE, IsRate);
    }
    public static void UpdateFacebookShare(int sharetimes)
    {
        FacebookShare = sharetimes;
        PlayerPrefs.SetInt(FACEBOOK_SHARE, FacebookShare);
    }
    public static void UpdateGetFreeCoinTimes(int times)
    {
        GetFreeCoinTimes = times;
        PlayerPrefs.SetInt(GET_FREE_COIN_TIMES, GetFreeCoinTimes);
    }
    public static void UpdateInviteFriends(int friends)
    {
        InviteFriends = friends;
        PlayerPrefs.SetInt(INVITE_FRIENDS, InviteFriends);
    }
    public static void UpdateIsLikeFaceBook(bool islikefacebook)
    {
        IsLikeFacebook = islikefacebook;
        SetBool(IS_LIKE_FACEBOOK, IsLikeFacebook);
    }

    /// <summary>
    /// id indexes MoonCake, so it must be 0 to 3.
    /// </summary>
    public static void UpdateMoonCake(int id, int mooncakes)
    {
        MoonCake[id] = mooncakes;
        PlayerPrefs.SetInt(MOON_CAKE + id, mooncakes);
    }




    /// <summary>
    /// progress is salted. At LEVEL_STAR_2_T3 (SALT + 5) or more, it wraps to SALT and the pet
    /// gains one level. Example: SALT + 4 plus a feed of 2 gives SALT + 6, so SALT is saved,
    /// PetsData rises by one and the extra point is dropped.
    /// </summary>
    public static void UpdatePetsFeedProgress(int petid, int progress)
    {
        if (progress >= LEVEL_STAR_2_T3)
        {
            progress = SALT;
            //宠物升级.
            UpdatePetsData(petid, PetsData[petid] + 1);
            // TipsManager receives the pet id after PetsData has been raised.
            TipsManager.AddTip(TipsManager.TipType.TipUpgradePet, petid);
        }
        PetsFeedProgress[petid] = progress;
        PlayerPrefs.SetInt(PETS_FEED_PROGRESS + petid, progress);
    }

    //更新宠物班车蛋的孵化时间.
    public static void UpdatePetsHatchTime(int petid, double time)
    {
        PetsHatchTime[petid] = time;
        // Kept as a string because the time is a double.
        PlayerPrefs.SetString(PETS_HATCH_TIME + petid, time.ToString());
    }


    //宠物升级功能,设置或者增加宠物食物.
    public static void UpdatePetsFood(int id, int food)
    {
        // Overwrites the count; callers must add to the old value themselves.
        PetsFood[id] = food;
        PlayerPrefs.SetInt(PETS_FOOD + id, food);
    }

    public static void UpdateIsPetHatch(int petid, bool ishatch)
    {
        IsPetHatch[petid] = ishatch;
        SetBool(IS_PET_HATCH + petid, IsPetHatch[petid]);
    }

    /// <summary>
    /// Finishes a hatch: it clears the hatch flag and writes SALT to PetsData. Because IsPetLocked
    /// tests for LEVEL_LOCKED, this unlocks the pet at level 0.
    /// </summary>
    public static void PetBrokenEgg(int petid)
    {
        UpdateIsPetHatch(petid, false);
        UpdatePetsData(petid, SALT);
    }

    /// <summary>
    /// Returns false for pets already unlocked and for Mixed. Corgi needs DailyRewardProgress above
    /// SALT + 1, that is at least 2; GoldenHair needs three unlocked roles; Chihuahua needs the
    /// Hell level open; Greyhound needs three unlocked cars; Alaska needs five unlocked pets.
    /// </summary>
    public static bool CanUnLockPet(int petid)
    {
        if (!IsPetLocked(petid))
        {
            return false;
        }
        switch (petid)
        {
            case (int)Pets.Mixed:
                return false;
            case (int)Pets.Corgi:
                return DailyRewardProgress > LEVEL_STAR_1;
            case (int)Pets.GoldenHair:
                return UnlockedRoles() >= 3;
            case (int)Pets.Chihuahua:
                return !IsLevelLocked((int)Level.Hell);
            case (int)Pets.Greyhound:
                return UnlockedCars() >= 3;
            case (int)Pets.Alaska:
                return UnlockedPets() >= 5;
            default:
                return false;
        }
    }

    /// <summary>
    /// Counts pets whose PetsData is not LEVEL_LOCKED; a pet with only its hatch flag set still
    /// counts as locked.
    /// </summary>
    public static int UnlockedPets()
    {
        var unlockpet = 0;
        for (int i = 0; i < (int)MaxPets.Count; ++i)
        {
            if (!IsPetLocked(i))
            {
                ++unlockpet;
            }
        }
        return unlockpet;
    }

    /// <summary>
    /// Counts cars whose column 0 is not LEVEL_LOCKED.
    /// </summary>
    public static int UnlockedCars()
    {
        var unlockcars = 0;
        for (int i = 0; i < (int)Cars.Count; ++i)
        {
            if (!IsCarLocked(i))
            {
                ++unlockcars;
            }
        }
        return unlockcars;
    }
    /// <summary>
    /// Counts unlocked roles over every slot of RolesData.
    /// </summary>
    public static int UnlockedRoles()
    {
        var unlockroles = 0;
        for (int i = 0; i < RolesData.Length; ++i)
        {
            if (!IsRoleLocked(i))
            {
                ++unlockroles;
            }
        }
        return unlockroles;
    }

    /// <summary>
    /// Replaces the array reference with players and saves slots 0 to ARENA_PLAYERS_NUM minus 1, so
    /// players needs at least that many non-null entries.
    /// </summary>
    public static void UpdateArenaPlayers(ArenaPlayer[] players)
    {
        ArenaPlayers = players;
        for (int i = 0; i < GameConfig.ARENA_PLAYERS_NUM; ++i)
        {
            PlayerPrefs.SetString(ARENA_PLAYERS + i + ARENA_PLAYERS_NAME, ArenaPlayers[i].Name);
            PlayerPrefs.SetInt(ARENA_PLAYERS + i + ARENA_PLAYERS_RANKING, ArenaPlayers[i].Ranking);
            PlayerPrefs.SetInt(ARENA_PLAYERS + i + ARENA_PLAYERS_SCORE, ArenaPlayers[i].Score);
            PlayerPrefs.SetInt(ARENA_PLAYERS + i + ARENA_PLAYERS_NEED_CAR_QUALITY, ArenaPlayers[i].NeedCarQuality);
            PlayerPrefs.SetInt(ARENA_PLAYERS + i + AVATAR_ID, ArenaPlayers[i].AvatarId);
        }
    }

    public static void UpdateTowerDefanceMissile(int missile)
    {
        TowerDefanceMissile = missile;
        PlayerPrefs.SetInt(TOWER_DEFANCE_MISSILE, TowerDefanceMissile);
    }

    public static void UpdateTowerDefanceSheild(int sheild)
    {
        TowerDefanceSheild = sheild;
        PlayerPrefs.SetInt(TOWER_DEFANCE_SHEILD, TowerDefanceSheild);
    }

    public static void UpdateHLServer_LastArenaDay(int lastday)
    {
        HLServer_LastArenaDay = lastday;
        PlayerPrefs.SetInt(HLSERVER_LASTARENADAY, HLServer_LastArenaDay);
    }

    public static void UpdateArenaInervalTime(long interval)
    {
        ArenaInervalTime = interval;
        // A long, so it is stored as a string.
        PlayerPrefs.SetString(ARENA_INERVAL_TIME, ArenaInervalTime.ToString());
    }

    public static void UpdateChallengeTimesVIP(int times)
    {
        ChallengeTimesVIP = times;
        PlayerPrefs.SetInt(CHALLENGE_TIMES_VIP, ChallengeTimesVIP);
    }

    public static void UpdateChallengeTimes(int times)
    {
        ChallengeTimes = times;
        PlayerPrefs.SetInt(CHALLENGE_TIMES, ChallengeTimes);
    }

    public static void UpdateArenaRanking(int ranking)
    {
        ArenaRanking = ranking;
        PlayerPrefs.SetInt(ARENA_RANKING, ArenaRanking);
    }

    public static void UpdateArenaScore(int score)
    {
        ArenaScore = score;
        PlayerPrefs.SetInt(ARENA_SCORE, ArenaScore);
    }

    public static void UpdateAvatarId(int id)
    {
        AvatarId = id;
        PlayerPrefs.SetInt(AVATAR_ID, AvatarId);
    }

    /// <summary>
    /// Returns 0 at once for the empty text; otherwise the JSON is parsed and its entry count
    /// returned.
    /// </summary>
    public static int GetMailRewardCount()
    {
        if (MailRewardJson.Equals(NONE_MAIL_STR))
        {
            return 0;
        }
        return LitJson.JsonMapper.ToObject<LitJson.JsonData>(MailRewardJson).Count;
    }

    /// <summary>
    /// Parses the current list, appends mailreward parsed as JSON, and writes the whole list back
    /// as text.
    /// </summary>
    public static void AddMailReward(string mailreward)
    {
        var json = LitJson.JsonMapper.ToObject<LitJson.JsonData>(MailRewardJson);
        json.Add(LitJson.JsonMapper.ToObject(mailreward));
        MailRewardJson = LitJson.JsonMapper.ToJson(json);
        PlayerPrefs.SetString(MAIL_REWARD_JSON, MailRewardJson);
    }

    /// <summary>
    /// Removes only the first entry whose serialized JSON equals mailreward exactly, so the caller
    /// must pass the text as LitJson serializes that entry. When nothing matches, nothing is
    /// removed but the list is still rewritten.
    /// </summary>
    public static void RemoveMailReward(string mailreward)
    {
        var mails = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<LitJson.JsonData>>(MailRewardJson);
        for (int i = 0; i < mails.Count; ++i)
        {
            if (mailreward.Equals(mails[i].ToJson()))
            {
                mails.RemoveAt(i);
                break;
            }
        }
        // Rebuilds a JsonData array from the remaining entries, starting from the empty array
        // text.
        var json = LitJson.JsonMapper.ToObject<LitJson.JsonData>(NONE_MAIL_STR);
        for (int i = 0; i < mails.Count; ++i)
        {
            json.Add(mails[i]);
        }
        // An empty list is saved as NONE_MAIL_STR itself, so GetMailRewardCount's string test
        // still recognises it.
        if (mails.Count == 0)
        {
            MailRewardJson = NONE_MAIL_STR;
        }
        else
        {
            MailRewardJson = LitJson.JsonMapper.ToJson(json);
        }
        PlayerPrefs.SetString(MAIL_REWARD_JSON, MailRewardJson);
    }

    public static void UpdateCostMoney(float money)
    {
        CostMoney = money;
        PlayerPrefs.SetFloat(COST_MONEY, CostMoney);
    }

    public static void UpdateIsGetBigMapGift(bool isget)
    {
        IsGetBigMapGift = isget;
        SetBool(IS_GET_BIG_MAP_GIFT, IsGetBigMapGift);
    }

    public static void UpdateBigMapGiftAmount(int amount)
    {
        BigMapGiftAmount = amount;
        PlayerPrefs.SetInt(BIG_MAP_GIFT_AMOUNT, BigMapGiftAmount);
    }

    /// <summary>
    /// Sets activeness, current activeness and each mission's progress to SALT, saving each one.
    /// </summary>
    private static void ResetDailyMission()
    {
        UpdateDailyActiveness(SALT);
        UpdateCurrentActiveness(SALT);

        for (int i = 0; i < DailyMissionProgressArr.Length; ++i)
        {
            UpdateDailyMissionProgress(i, SALT);
        }

    }

    public static void UpdateDailyMissionProgress(int id, int value)
    {
        DailyMissionProgressArr[id] = value;
        PlayerPrefs.SetInt(DAILY_MISSION_PROGRESS_ARR + id, value);
    }

    public static void UpdateCurrentActiveness(int currentactiveness)
    {
        CurrentActivess = currentactiveness;
        PlayerPrefs.SetInt(CURRENT_ACTIVESS, CurrentActivess);
    }

    public static void UpdateDailyActiveness(int activeness)
    {
        DailyActiveness = activeness;
        PlayerPrefs.SetInt(DAILY_ACTIVENESS, DailyActiveness);
    }


    public static void UpdateTimeRewardGetTimePoint(int time)
    {
        TimeRewardGetTimePoint = time;
        PlayerPrefs.SetInt(TIME_REWARD_GET_TIME_POINT, TimeRewardGetTimePoint);
    }

    public static void UpdateTimeRewardInterval(int interval)
    {
        TimeRewardInterval = interval;
        PlayerPrefs.SetInt(TIME_REWARD_INTERVAL, TimeRewardInterval);
    }

    public static void UpateteTimeRewardProgress(int progress)
    {
        TimeRewardProgress = progress;
        PlayerPrefs.SetInt(TIME_REWARD_PROGRESS, TimeRewardProgress);
    }

    /// <summary>
    /// A day number plus SALT, stored as a string.
    /// </summary>
    public static void UpdateTimeRewardLastDay(double day)
    {
        TimeRewardLastDay = day;
        PlayerPrefs.SetString(TIME_REWARD_LAST_DAY, TimeRewardLastDay.ToString());
    }

    public static void UpdateLotteryFreeTime(long time)
    {
        LotteryFreeTime = time;
        PlayerPrefs.SetString(LOTTERY_FREE_TIME, LotteryFreeTime.ToString());
    }

    public static void UpdatePetLotteryCards(int cards)
    {
        PetLotteryCards = cards;
        PlayerPrefs.SetInt(PET_LOTTERY_CARDS, PetLotteryCards);
    }

    public static void UpdateRankData(string data)
    {
        RankData = data;
        PlayerPrefs.SetString(RANK_DATA, RankData);
    }

    public static void UpdateGuideId(int id, bool showed)
    {
        GuideId[id] = showed;
        SetBool(GUIDE_ID + id, showed);
    }

    public static void UpdateIsGuiding(bool isguiding)
    {
        IsGuiding = isguiding;
        SetBool(IS_GUIDING, IsGuiding);
    }
    /// <summary>
    /// id must be 0 or 1, the two LastVipRewardDay slots.
    /// </summary>
    public static void UpdateLastVipRewardDay(int id, double day)
    {
        LastVipRewardDay[id] = day;
        PlayerPrefs.SetString(LAST_VIP_REWARD_DAY + id, LastVipRewardDay[id].ToString());
    }
    public static void UpdateStarRewardLevel(int level)
    {
        StarRewardLevel = level;
        PlayerPrefs.SetInt(STAR_REWARD_LEVEL, StarRewardLevel);
    }
    public static void UpdateVipStartEndlessTime(int times)
    {
        VipStartEndlessTime = times;
        PlayerPrefs.SetInt(VIP_START_ENDLESS_TIME, VipStartEndlessTime);
    }
    public static void UpdateIsVipLottery(bool isVipLottery)
    {
        IsVipLottery = isVipLottery;
        SetBool(IS_VIP_LOTTERY, IsVipLottery);
    }

    /// <summary>
    /// Called only from Init's VIP refresh.
    /// </summary>
    private static void UpdateLastVipDay(double TotalDays)
    {
        LastVipDay = TotalDays;
        PlayerPrefs.SetString(LAST_VIP_DAY, LastVipDay.ToString());
    }

    public static void UpdateIsBuyNewGuyGift(bool isbuy)
    {
        IsBuyNewGuyGift = isbuy;
        SetBool(IS_BUY_NEW_GUY_GIFT, IsBuyNewGuyGift);
    }

    public static void SetPlayerName(string name)
    {
        PlayerName = name;
        PlayerPrefs.SetString(PLAYER_NAME, PlayerName);
    }

    /// <summary>
    /// Expects a salted score; the leaderboard reply in Init adds SALT before calling.
    /// </summary>
    public static void UpdateEndlessBestScore(int score)
    {
        EndlessBestScore = score;
        PlayerPrefs.SetInt(ENDLESS_BEST_SCORE, EndlessBestScore);
    }
    public static void UpdateEndlessScoreAddition(int amount)
    {
        EndlessScoreAddition = amount;
        PlayerPrefs.SetInt(ENDLESS_SCORE_ADDITION, EndlessScoreAddition);
    }

    public static void UpdateEndlessStartSprints(int amount)
    {
        EndlessStartSprints = amount;
        PlayerPrefs.SetInt(ENDLESS_START_SPRINTS, EndlessStartSprints);
    }

    public static void UpdateEndlessComboLastTimes(int amount)
    {
        EndlessComboLastTimes = amount;
        PlayerPrefs.SetInt(ENDLESS_COMBO_LAST_TIMES, EndlessComboLastTimes);
    }

    public static void UpdateEndlessRadars(int radars)
    {
        EndlessRadars = radars;
        PlayerPrefs.SetInt(ENDLESS_RADARS, EndlessRadars);
    }

    public static void UpdateHLServerLastSignDay(int hlServerLastSignDay)
    {
        HLServer_LastSignDay = hlServerLastSignDay;
        PlayerPrefs.SetInt(HLSERVER_LASTSIGNDAY, HLServer_LastSignDay);
    }

    public static void UpdateLastSignDay(double lastSignDay)
    {
        LastSignDay = lastSignDay;
        PlayerPrefs.SetString(LAST_SIGN_DAY, LastSignDay.ToString());
    }

    public static void UpdateDailyRewardProgress(int dailyRewardProgress)
    {
        DailyRewardProgress = dailyRewardProgress;
        PlayerPrefs.SetInt(DAILY_REWARD_PROGRESS, DailyRewardProgress);
    }

    //是否是vip.
    public static void UpdateIsVip(bool isVip)
    {
        IsVip = isVip;
        UpdateVipStartEndlessTime(SALT + 2);
        UpdateIsVipLottery(true);
        SetBool(IS_VIP, IsVip);
    }

    //上一次选择的角色.
    public static void UpdateLastChoseRoleId(int lastChoseRoleId)
    {
        LastChoseRoleId = lastChoseRoleId;
        PlayerPrefs.SetInt(LAST_CHOSE_ROLE_ID, LastChoseRoleId);
    }


    public static void UpdateLastChoseCarId(int lastChoseCarId)
    {
        LastChoseCarId = lastChoseCarId;
        PlayerPrefs.SetInt(LAST_CHOSE_CAR_ID, LastChoseCarId);
    }

    public static void UpdateLastChosePetId(int lastChosePetId)
    {
        LastChosePetId = lastChosePetId;
        PlayerPrefs.SetInt(LAST_CHOSE_PET_ID, lastChosePetId);
    }

    /// <summary>
    /// Column 0 holds the lock state for the whole car.
    /// </summary>
    public static bool IsCarLocked(int carId)
    {
        return CarsData[carId, 0] == LEVEL_LOCKED;
    }

    /// <summary>
    /// Compares the salted level with the table's maximum plus SALT. Example: a MaxLevel of 10 for
    /// that ability means the maximum is reached at SALT + 10.
    /// </summary>
    public static bool IsCarUpgradeMax(int carId, DTCarsData.CarsAbility ability)
    {
        return CarsData[carId, (int)ability] >= DTCarsData.Instance.carsData[carId].MaxLevel[(int)ability] + SALT;
    }

    /// <summary>
    /// Also selects the car and saves it, plus SALT, as the last chosen car, then sets all four
    /// abilities to SALT, which is level 0.
    /// </summary>
    public static void UnlockCar(int carId)
    {
        Player.ChoseCarId = carId;
        UpdateLastChoseCarId(Player.ChoseCarId + SALT);
        for (int i = 0; i < 4; ++i)
        {
            UpdateCarsData(carId, i, SALT);
        }
    }

    public static int GetUpgradeCarCost(int carId, DTCarsData.CarsAbility ability)
    {
        return DTCarsData.Instance.GetAbbilityUpgradeCost(carId, ability);
    }

    /// <summary>
    /// Locked cars report 0, the same as an unlocked car at level 0.
    /// </summary>
    public static int GetCarAbilityLevel(int carId, int ability)
    {
        if (!IsCarLocked(carId))
        {
            return (CarsData[carId, ability] - SALT);
        }
        return 0;
    }

    public static void UpdateCarsData(int carId, int ability, int data)
    {
        CarsData[carId, ability] = data;
        PlayerPrefs.SetInt(CARS_DATA + carId + ability, data);
    }

    public static bool IsRoleLocked(int roleId)
    {
        return RolesData[roleId] == LEVEL_LOCKED;
    }

    /// <summary>
    /// Selects the role, saves the choice plus SALT, and writes SALT into RolesData, which
    /// IsRoleLocked reads as unlocked.
    /// </summary>
    public static void UnlockRole(int roleId)
    {
        Player.ChoseRoleId = roleId;
        UpdateLastChoseRoleId(Player.ChoseRoleId + SALT);
        UpdateRolesData(roleId, SALT);
    }

    public static void UpdateRolesData(int roleId, int data)
    {
        RolesData[roleId] = data;
        PlayerPrefs.SetInt(ROLES_DATA + roleId, data);
    }

    public static bool IsPetLocked(int petId)
    {
        return PetsData[petId] == LEVEL_LOCKED;
    }

    /// <summary>
    /// Only marks the egg as hatching; the pet stays locked in PetsData until PetBrokenEgg.
    /// </summary>
    public static void UnlockPet(int petId)
    {
        UpdateIsPetHatch(petId, true);
    }

    public static void UpdatePetsData(int petId, int data)
    {
        PetsData[petId] = data;
        PlayerPrefs.SetInt(PETS_DATA + petId, data);
    }

    public static void UpdatePowerRemainderSecends(int secends)
    {
        PowerRemaindertSecends = secends;
        PlayerPrefs.SetInt(POWER_REMAINDER_SECENDS, PowerRemaindertSecends);
    }

    public static void UpdateLastUpdatePowerTime(long lastUpdatePowerTime)
    {
        LastUpdatePowerTime = lastUpdatePowerTime;
        PlayerPrefs.SetString(LAST_UPDATE_POWER_TIME, LastUpdatePowerTime.ToString());
    }

    /// <summary>
    /// Subtracts SALT from the state and tests bit missionid. Example: LEVEL_STAR_2_T3 is SALT + 5,
    /// binary 101, so missions 0 and 2 are complete and mission 1 is not.
    /// </summary>
    public static bool IsMissionComplete(int levelid, int missionid)
    {
        return ((LevelData[levelid, LEVEL_DATA_STATE] - SALT) >> missionid & 1) == 1;
    }

    /// <summary>
    /// Stops at the first locked level, relying on levels opening in index order; any stars held by
    /// later levels are not added.
    /// </summary>
    public static int GetAllLevelStars()
    {
        int result = 0;
        for (int i = 0; i < (int)Level.Count; ++i)
        {
            if (IsLevelLocked(i))
            {
                break;
            }
            result += GetLevelStars(i);
        }
        return result;
    }

    /// <summary>
    /// Maps a state to a star count. Both two-star states give 2, and LEVEL_UNLOCK, LEVEL_LOCKED or
    /// any other value gives 0.
    /// </summary>
    public static int GetLevelStars(int levelid)
    {
        switch (LevelData[levelid, LEVEL_DATA_STATE])
        {
            case LEVEL_STAR_1:
                return 1;
            case LEVEL_STAR_2_T2:
            case LEVEL_STAR_2_T3:
                return 2;
            case LEVEL_STAR_3:
                return 3;
            default:
                return 0;
        }
    }

    /// <summary>
    /// datatype is LEVEL_DATA_STATE or LEVEL_DATA_SCORE; it both picks the column and ends the key.
    /// </summary>
    public static void UpdateLevels(int levelid, int datatype, int data)
    {
        LevelData[levelid, datatype] = data;
        PlayerPrefs.SetInt(LEVEL_DATA + levelid + datatype, data);
    }

    public static bool IsLevelLocked(int levelid)
    {
        return LevelData[levelid, LEVEL_DATA_STATE] == LEVEL_LOCKED;
    }

    /// <summary>
    /// Saves the salted level and recomputes ItemsAbility with the same formula Init uses.
    /// </summary>
    public static void UpdateItemsUpgradeLevel(int itemId, int level)
    {
        ItemsUpgradeLevels[itemId] = level;
        PlayerPrefs.SetInt(ITEMS_UPGRADE_LEVELS + itemId, level);
        ItemsAbility[itemId] = (level - SALT) * GameConfig.ITEMS_UPGRADE_INCREMENT[itemId]
            + GameConfig.ITEMS_INIT_VALUE[itemId];
    }

    /// <summary>
    /// Every item is compared against the MoneyMax value of PlayerItemsAbilityLevelMax.
    /// </summary>
    public static bool IsItemUpgradeMax(int itemId)
    {
        return GetItemsUpgradelevel(itemId) == (int)PlayerItemsAbilityLevelMax.MoneyMax;
    }

    public static int GetItemsUpgradelevel(int itemId)
    {
        return ItemsUpgradeLevels[itemId] - SALT;
    }

    public static float GetItemsAbility(int itemId)
    {
        // Removes SALT from the derived ability.
        return ItemsAbility[itemId] - SALT;
    }

    public static int GetItemsUpgradeCost(int itemId)
    {
        // The row is the current unsalted level, and column 1 holds the cost with SALT added.
        // Example: a stored level of SALT + 2 reads row 2.
        return GameConfig.UPGRADE_ITEMS_COST[ItemsUpgradeLevels[itemId] - SALT, 1] - SALT;
    }

    public static int GetItemsUpgradeCostType(int itemId)
    {
        // Column 0 of the same row holds the cost type, returned as it is stored.
        return GameConfig.UPGRADE_ITEMS_COST[ItemsUpgradeLevels[itemId] - SALT, 0];
    }

    public static void UpdateIsSoundOn(bool issoundon)
    {
        IsSoundOn = issoundon;
        AudioPlayer.instance.updateSoundState(IsSoundOn);
        SetBool(IS_SOUND_ON, IsSoundOn);
    }

    public static void UpdateIsMusicOn(bool ismusicon)
    {
        IsMusicOn = ismusicon;
        AudioPlayer.instance.updateMusicState(IsMusicOn);
        SetBool(IS_MUSIC_ON, IsMusicOn);
    }

    public static void UpdateIsInfinitePower(bool isInfinitePower)
    {
        IsInfinitePower = isInfinitePower;
        SetBool(IS_INFINITE_POWER, IsInfinitePower);
    }

    public static bool IsCoinsEnough(int needcoins)
    {
        // needcoins is a plain amount; only the stored coin count carries SALT.
        return (Coins - SALT >= needcoins);
    }

    public static void UpdatePower(int power)
    {
        // The refill clock starts when power drops below the cap.
        if (Power >= GameConfig.MAX_POWER && power < GameConfig.MAX_POWER)
        {
            UpdateLastUpdatePowerTime(DateTime.Now.Ticks);
        }
        // Power is stored as it is passed, so callers keep the SALT offset in it.
        Power = power;
        PlayerPrefs.SetInt(POWER, Power);
    }

    public static void UpdateCoins(int coins)
    {
        // Both values carry SALT, so the difference is a plain amount. Example: going from SALT +
        // 100 to SALT + 150 adds 50 to the GetCoin mission, and going down to SALT + 80 adds 20 to
        // UseCoin. A zero change takes the UseCoin branch and adds nothing.
        var change = coins - Coins;
        if (change > 0)
        {
            DailyMissionManager.Instance.UpdateMission((int)DailyMissions.GetCoin,
                DailyMissionProgressArr[(int)DailyMissions.GetCoin] + change, 1f);
        }
        else
        {
            DailyMissionManager.Instance.UpdateMission((int)DailyMissions.UseCoin,
                DailyMissionProgressArr[(int)DailyMissions.UseCoin] - change, 1f);
        }
        Coins = coins;
        PlayerPrefs.SetInt(COINS, coins);
    }

    private static bool GetBool(string key, bool defaultValue = true)
    {
        // A missing key falls back to the marker for defaultValue, so the default only matters before
        // the first write. Note that defaultValue itself defaults to true.
        return PlayerPrefs.GetInt(key, defaultValue ? VARIATE_TURE : VARIATE_FAlSE) == VARIATE_TURE;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? VARIATE_TURE : VARIATE_FAlSE);
    }

    public static void ClearData()
    {
        // Deletes every PlayerPrefs key, the device uid and the version included. The static
        // fields keep their values and IsInit stays true, so a later Init call returns at once.
        PlayerPrefs.DeleteAll();
    }

    public static void SaveData()
    {
        // Writes PlayerPrefs to disk; until this is called or Unity saves on quit, the Update
        // methods' writes are held only in memory.
        PlayerPrefs.Save();
    }
}
