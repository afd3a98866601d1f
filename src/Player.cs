using System;

/// <summary>
/// The current choices of the player, and the stamina clock that TimeTriger drives once a second.
/// </summary>
public class Player
{
    public static int ChoseCarId;
    public static int ChoseRoleId;
    public static int ChosePetId;
    public static int ChoseLevelId;
    public static int CurrentLevel;

    private static Player instance;

    public static Player GetInstance()
    {
        if (instance == null)
        {
            instance = new Player();
        }
        return instance;
    }

    /// <summary>
    /// Seconds for one power, VIP or not (the config values hold SALT).
    /// </summary>
    private int Interval()
    {
        return (PlayerData.IsVip ? GameConfig.POWER_INTERVAL_TIME_VIP : GameConfig.POWER_INTERVAL_TIME) - PlayerData.SALT;
    }

    /// <summary>
    /// Counts the time since the last save, the closed game included, onto the seconds already
    /// gathered toward the next power.
    /// </summary>
    public void InitInterval()
    {
        long seconds = (DateTime.Now.Ticks - PlayerData.LastUpdatePowerTime) / TimeSpan.TicksPerSecond;
        AddSeconds(seconds < 0 ? 0 : seconds);
    }

    /// <summary>
    /// One second more.
    /// </summary>
    public void UpdateInterval()
    {
        AddSeconds(1);
    }

    private void AddSeconds(long seconds)
    {
        int interval = Interval();
        long total = PlayerData.PowerRemaindertSecends - PlayerData.SALT + seconds;
        long gained = total / interval;
        int remainder = (int)(total % interval);
        int power = PlayerData.Power;
        if (gained > 0 && power < GameConfig.MAX_POWER)
        {
            power = (int)Math.Min(power + gained, GameConfig.MAX_POWER);
            PlayerData.UpdatePower(power);
        }
        if (power >= GameConfig.MAX_POWER)
        {
            remainder = 0;
        }
        PlayerData.UpdatePowerRemainderSecends(remainder + PlayerData.SALT);
        PlayerData.UpdateLastUpdatePowerTime(DateTime.Now.Ticks);
        MainUIMediator.UpdateTimeBar(interval - remainder);
        if (gained > 0)
        {
            MainUIMediator.UpdateTopBar();
        }
    }
}
