namespace NorvaDex.Constant
{
    /// <summary>
    /// Notification ids of the game scene (GameUIMediator). They share one numbering with
    /// U3DNotice: a number that both scenes use means the same thing in both.
    /// </summary>
    public class NotificationName
    {
        public const int POPUP_UPGRADECAR = 12;
        public const int GAME_REVIVE = 20;
        public const int GAME_PAUSE = 21;
        public const int GAME_OVER = 22;
        public const int GAME_FINISH = 23;
        public const int ROLE_WARNING = 24;
        public const int UPLOAD_ENDLESS_SCORE = 25;
        public const int POPUP_EN_COMPLETE = 26;
        public const int POPUP_STARREWARD = 27;
        public const int POPUP_GIFT = 28;
        public const int POPUP_RECOMMEND = 34;
        public const int POPUP_TURNCARD = 35;
        public const int UPDATE_PAID_STATE = 40;
        public const int START_FROM_BEGINING = 41;
        public const int UPDATE_START_FROM_BEGINING = 42;
        public const int POPUP_BUY_MISSLE = 43;
        public const int ARENA_GAME_FAILED = 44;
        public const int POPUP_BUY_SHIELD = 45;
        public const int ARENA_GAME_FINISHED = 46;
        public const int ARENA_GAME_REVIVE = 47;
        public const int AREMA_PAUSE = 48;
        public const int POPUP_RATING_FORM = 49;
        public const int BILLING_SUCCESSED_MAINUI = 50;
        public const int BILLING_FAILED_MAINUI = 51;
        public const int UPDATE_SOUND_STATE = 52;
        public const int UPDATE_MUSIC_STATE = 53;
        // The loading-form ids that MainUIMediator.OnRegister reads: 120 main form, 121 garage, 122 map.
        public const int LOAD_MAIN_UI_SCENE = 120;
        public const int LOAD_EN_GAME_UI_SCENE = 121;
        public const int LOAD_GAME_UI_SCENE = 122;
        public const int RELOAD_SCENE = 123;
        // The payment answer is sent by MainUIMediator.OnPaymentResult in both scenes.
        public const int BILLING_SUCCESSED = (int)U3DNotice.U3DBillingSucceed;
        public const int BILLING_FAILED = (int)U3DNotice.U3DBillingFailed;
        // The shared popups close with the same number in both scenes.
        public const int POPUP_VIP = (int)U3DNotice.U3DClosePopVIP;
        public const int SHOW_UPGRADE_PANEL = (int)U3DNotice.U3DClosePopUpgradeCars;
        public const int POPUP_BUY_COINS = (int)U3DNotice.U3DClosePopBuyCoin;
    }
}
