using UnityEngine;
using NorvaDex.Patterns;

public class UIEndlessPauseForm : UIPopupForm
{
    protected override void OnShow()
    {
        UIGameForm.IsGamePause = true;
    }

    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Home":
                Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.LOAD_MAIN_UI_SCENE);
                break;
        }
    }

    public override void HideAnimationeEnd()
    {
        base.HideAnimationeEnd();
        UIGameForm.IsGamePause = false;
    }
}
