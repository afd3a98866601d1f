using UnityEngine;
using NorvaDex.Patterns;

public class UIArenaPauseForm : BasePopupUI
{
    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        UIGameForm.IsGamePause = true;
        PlayShowAnimation();
    }

    public override void OnClick(GameObject obj)
    {
        if (IsDelay)
            return;
        switch (obj.name)
        {
            case "Close":
                PlayHideAnimation();
                break;
            case "Home":
                Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.LOAD_MAIN_UI_SCENE);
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
        UIGameForm.IsGamePause = false;
    }
}
