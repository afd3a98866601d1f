/// <summary>
/// The highest item level: GameConfig.UPGRADE_ITEMS_COST holds the costs of levels 0 to 7.
/// </summary>
public enum PlayerItemsAbilityLevelMax
{
    MoneyMax = 8
}
