/// <summary>
/// Holds only Count: GameConfig.PETS_AMOUNT minus PlayerData.SALT, both constants fixed at compile
/// time.
/// </summary>
public enum MaxPets
{
    Count = GameConfig.PETS_AMOUNT - PlayerData.SALT
}
