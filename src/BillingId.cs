/// <summary>
/// Billing ids of the main UI scene: the numbering of GameConfig.BILLING_*, which the SDK returns.
/// </summary>
public enum BillingId
{
    /// <summary>
    /// Each value is copied from GameConfig, so a number the SDK returns names a member here only
    /// when it equals one of these constants.
    /// </summary>
    Coins = GameConfig.BILLING_150K_COINS,
    Gift = GameConfig.BILLING_NEW_GUY_GIFT,
    /// <summary>
    /// Level6 carries GameConfig's roles-gift billing id.
    /// </summary>
    Level6 = GameConfig.BILLING_ROLESS_GIFT,
    AstronautAndUFO = GameConfig.BILLING_ASTRONAUT_AND_UFO,
    VIP = GameConfig.BILLING_VIP,
    Car1 = GameConfig.BILLING_UNLOCK_CAR_1,
    Car2 = GameConfig.BILLING_UNLOCK_CAR_2,
    Car3 = GameConfig.BILLING_UNLOCK_CAR_3,
    Car5 = GameConfig.BILLING_UNLOCK_CAR_5,
    Car6 = GameConfig.BILLING_UNLOCK_CAR_6,
    Role1 = GameConfig.BILLING_UNLOCK_ROLE_1,
    Role2 = GameConfig.BILLING_UNLOCK_ROLE_2,
    Role3 = GameConfig.BILLING_UNLOCK_ROLE_3,
    MaxUpgrade = GameConfig.BILLING_UPGRADE_MAX,
    /// <summary>
    /// Pet10 and BoostAllCars have no counterpart in NorvaDex.Constant.Billing.
    /// </summary>
    Pet10 = GameConfig.BILLING_LOTTERY_TEN,
    /// <summary>
    /// Level5, Level7 and Level1 carry the shield, missile and arena-revive ids.
    /// </summary>
    Level5 = GameConfig.BILLING_TOWER_DEFANCE_SHEILD,
    Level7 = GameConfig.BILLING_TOWER_DEFANCE_MISSILE,
    Level1 = GameConfig.BILLING_ARENA_REVIVE,
    Coin20000 = GameConfig.BILLING_20K_COINS,
    Coin80000 = GameConfig.BILLING_80K_COINS,
    BoostAllCars = GameConfig.BILLING_PETS_FOOD,
    RoleVIP = GameConfig.BILLING_UNLOCK_ROLE_5,
    CarVIP = GameConfig.BILLING_UNLOCK_CAR_8
}
