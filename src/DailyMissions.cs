/// <summary>
/// Indexes of the daily missions that PlayerData advances: those of DailyMissionManager.DailyMissionType.
/// </summary>
public enum DailyMissions
{
    GetCoin = (int)DailyMissionManager.DailyMissionType.DMT_GetCoins,
    UseCoin = (int)DailyMissionManager.DailyMissionType.DMT_UseCoins
}
