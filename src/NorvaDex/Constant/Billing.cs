/*
 * Gives the game scene its billing ids as int constants, each copied from GameConfig. A constant
 * here therefore equals the BillingId member that takes the same GameConfig value.
 */
namespace NorvaDex.Constant
{
    /// <summary>
    /// Billing ids of the game scene: the numbering of GameConfig.BILLING_* and BillingId.
    /// </summary>
    public class Billing
    {
        /// <summary>
        /// BILLING_COINS_ONE_HUNDRED carries GameConfig's 150K-coins id.
        /// </summary>
        public const int BILLING_COINS_ONE_HUNDRED = GameConfig.BILLING_150K_COINS;
        public const int BILLING_NEWGUYGIFT = GameConfig.BILLING_NEW_GUY_GIFT;
        public const int BILLING_ROLES_GIFT = GameConfig.BILLING_ROLESS_GIFT;
        public const int BILLING_ROLE_CAR_FOUR = GameConfig.BILLING_ASTRONAUT_AND_UFO;
        public const int BILLING_VIP = GameConfig.BILLING_VIP;
        /// <summary>
        /// BILLING_TWO to BILLING_SIX carry the unlock ids of cars 1, 2, 3, 5 and 6.
        /// </summary>
        public const int BILLING_TWO = GameConfig.BILLING_UNLOCK_CAR_1;
        public const int BILLING_THREE = GameConfig.BILLING_UNLOCK_CAR_2;
        public const int BILLING_FOUR = GameConfig.BILLING_UNLOCK_CAR_3;
        public const int BILLING_FIVE = GameConfig.BILLING_UNLOCK_CAR_5;
        public const int BILLING_SIX = GameConfig.BILLING_UNLOCK_CAR_6;
        /// <summary>
        /// The COMMON constants carry the unlock ids of roles 1 to 3.
        /// </summary>
        public const int BILLING_COMMON_SEVEN = GameConfig.BILLING_UNLOCK_ROLE_1;
        public const int BILLING_COMMON_EIGHT = GameConfig.BILLING_UNLOCK_ROLE_2;
        public const int BILLING_COMMON_NINE = GameConfig.BILLING_UNLOCK_ROLE_3;
        public const int BILLING_UPGRADE_MAX = GameConfig.BILLING_UPGRADE_MAX;
        public const int BILLING_TFPROPS_THIRTY = GameConfig.BILLING_TOWER_DEFANCE_SHEILD;
        public const int BILLING_TFPROPS_SIXTY = GameConfig.BILLING_TOWER_DEFANCE_MISSILE;
        public const int BILLING_ARENA_REVIVE = GameConfig.BILLING_ARENA_REVIVE;
        /// <summary>
        /// BILLING_COINS_TEN and BILLING_COINS_TWENTY carry the 20K and 80K coins ids.
        /// </summary>
        public const int BILLING_COINS_TEN = GameConfig.BILLING_20K_COINS;
        public const int BILLING_COINS_TWENTY = GameConfig.BILLING_80K_COINS;
        public const int BILLING_ROLE_FIVE = GameConfig.BILLING_UNLOCK_ROLE_5;
        /// <summary>
        /// BILLING_NINE carries the unlock id of car 8, as BillingId.CarVIP does.
        /// </summary>
        public const int BILLING_NINE = GameConfig.BILLING_UNLOCK_CAR_8;
    }
}
