/// <summary>
/// Count is GameConfig.ITEMS_TYPE_AMOUNT with PlayerData.SALT taken off it.
/// </summary>
public enum PlayerBuildings
{
    Count = GameConfig.ITEMS_TYPE_AMOUNT - PlayerData.SALT
}
