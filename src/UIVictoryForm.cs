using UnityEngine;
using NorvaDex.Patterns;

public class UIVictoryForm : UIPopupForm
{
    protected override void OnShow()
    {
        SaveLevel();
    }

    /// <summary>
    /// Close does not hide the popup: it leaves the race for the UI scene.
    /// </summary>
    public override void OnClick(GameObject obj)
    {
        if (IsDelay)
            return;
        switch (obj.name)
        {
            case "Close":
                Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.LOAD_GAME_UI_SCENE);
                break;
        }
    }

    /// <summary>
    /// The stars of the level are the bits of its missions done, kept with those of earlier
    /// runs; each mission done in this race gives its reward coins; the best score is kept, the
    /// next level is unlocked and the progress saved.
    /// </summary>
    private void SaveLevel()
    {
        int level = Player.ChoseLevelId;
        int bits = 0;
        int coins = 0;
        for (int i = 0; i < 3; i++)
        {
            if (LevelMissionManager.GetInstace().IsCurrentMissionComplete(i))
            {
                bits |= 1 << i;
                coins += LevelMissionManager.GetInstace().GetCurrentMission(i).Reward;
            }
        }
        PlayerData.UpdateCoins(PlayerData.Coins + coins);
        int state = PlayerData.LevelData[level, PlayerData.LEVEL_DATA_STATE];
        if (state > PlayerData.SALT)
        {
            bits |= state - PlayerData.SALT;
        }
        PlayerData.UpdateLevels(level, PlayerData.LEVEL_DATA_STATE, PlayerData.SALT + bits);
        if (UIGameForm.Instance.GameScore > PlayerData.LevelData[level, PlayerData.LEVEL_DATA_SCORE])
        {
            PlayerData.UpdateLevels(level, PlayerData.LEVEL_DATA_SCORE, UIGameForm.Instance.GameScore);
        }
        if (level + 1 < (int)Level.Count && PlayerData.IsLevelLocked(level + 1))
        {
            PlayerData.UpdateLevels(level + 1, PlayerData.LEVEL_DATA_STATE, PlayerData.LEVEL_UNLOCK);
            Player.CurrentLevel = level + 1;
        }
        PlayerData.SaveData();
    }
}
