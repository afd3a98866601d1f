using UnityEngine;
using NorvaDex.Patterns;

/// <summary>
/// The popup before a level: the chosen level's three missions (Mission0..2: Describe, Done);
/// Start spends the power of a run and goes to the race.
/// </summary>
public class UIReadyForm : UIPopupForm
{
    protected override void OnShow()
    {
        LevelMission[] missions = LevelMissionManager.GetInstace().GetLevelMission(Player.ChoseLevelId);
        for (int i = 0; i < missions.Length; i++)
        {
            Transform mission = trans.Find("Mission" + i);
            mission.Find("Describe").GetComponent<UILabel>().text = missions[i].Describe;
            mission.Find("Done").gameObject.SetActive(PlayerData.IsMissionComplete(Player.ChoseLevelId, i));
        }
    }

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Start":
                StartGame();
                break;
        }
    }

    /// <summary>
    /// A run costs what an endless run costs (the two share one power); infinite power costs
    /// nothing. The endless ready popup starts its run here too.
    /// </summary>
    public static void StartGame()
    {
        int cost = GameConfig.ENDLESS_USE_POWER - PlayerData.SALT;
        if (!PlayerData.IsInfinitePower)
        {
            if (PlayerData.Power - PlayerData.SALT < cost)
            {
                Facade.Instance.SendNotification((int)U3DNotice.U3DBuyPowerOut);
                return;
            }
            PlayerData.UpdatePower(PlayerData.Power - cost);
        }
        Facade.Instance.SendNotification((int)U3DNotice.U3DGame);
    }
}
