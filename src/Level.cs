/// <summary>
/// Names level ids 0 and 30, and Count from GameConfig.LEVEL_AMOUNT less PlayerData.SALT.
/// </summary>
public enum Level
{
    Easy = 0,
    Hell = 30,
    Count = GameConfig.LEVEL_AMOUNT - PlayerData.SALT
}
