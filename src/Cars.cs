/// <summary>
/// Names two car ids, and Count as GameConfig.CARS_AMOUNT minus PlayerData.SALT.
/// </summary>
public enum Cars
{
    PoliceCar = 0,
    Munte = 3,
    Count = GameConfig.CARS_AMOUNT - PlayerData.SALT
}
