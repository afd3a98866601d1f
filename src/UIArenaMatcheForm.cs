using UnityEngine;
using NorvaDex.Patterns;

public class UIArenaMatcheForm : BasePopupUI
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
            case "Close":
                PlayHideAnimation();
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

    public void GetServerTimeFailed(string failedCode)
    {
        throw new System.NotImplementedException("[Popups]");
    }

    public void GetServerTimeSuccess(string timeStr)
    {
        throw new System.NotImplementedException("[Popups]");
    }
}
