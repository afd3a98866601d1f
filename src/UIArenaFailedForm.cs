using UnityEngine;
using NorvaDex.Patterns;

public class UIArenaFailedForm : BasePopupUI
{
    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        // The arena score is the best race score, kept plus 9527.
        if (UIGameForm.Instance.GameScore > PlayerData.ArenaScore)
        {
            PlayerData.UpdateArenaScore(UIGameForm.Instance.GameScore);
        }
        PlayShowAnimation();
    }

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
