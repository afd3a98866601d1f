using UnityEngine;
using NorvaDex.Patterns;

public class UIFailedForm : UIPopupForm
{
    /// <summary>
    /// Close does not hide the popup: it leaves the race for the UI scene.
    /// </summary>
    public override void OnClick(GameObject obj)
    {
        if (IsDelay)
            return;
        switch (obj.name)
        {
            case "Retry":
                Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.RELOAD_SCENE);
                break;
            case "Close":
                Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.LOAD_GAME_UI_SCENE);
                break;
        }
    }
}
