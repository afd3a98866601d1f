using UnityEngine;
using NorvaDex.Patterns;

public class UIFailedForm : BasePopupUI
{
    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        PlayShowAnimation();
    }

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

    public override void HideAnimationeEnd()
    {
        Hide();
        if (MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName))
        {
            MainUIMediator.ClosePopupUI(trans);
        }
        else
        {
            GameUIMediator.ClosePopupUI(trans);
        }
    }
}
