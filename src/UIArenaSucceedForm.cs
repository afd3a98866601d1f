using UnityEngine;
using NorvaDex.Patterns;

public class UIArenaSucceedForm : UIPopupForm
{
    protected override void OnShow()
    {
        // The arena score is the best race score, kept plus 9527.
        if (UIGameForm.Instance.GameScore > PlayerData.ArenaScore)
        {
            PlayerData.UpdateArenaScore(UIGameForm.Instance.GameScore);
        }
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
                Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.LOAD_MAIN_UI_SCENE);
                break;
        }
    }
}
