using UnityEngine;
using NorvaDex.Patterns;

/// <summary>
/// The first screen of the UI scene: Start leaves it for the garage, Rank, Arena and Endless open
/// their popups over it.
/// </summary>
public class UIMainForm : UIPopupForm
{
    private int FormId;

    public override void OnClick(GameObject obj)
    {
        // Clicks are dropped while a transition or a cloud request runs, or a popup is on top.
        if (IsDelay || !MainUIMediator.isCurrentTransform(trans))
            return;
        switch (obj.name)
        {
            case "Start":
                FormId = (int)U3DNotice.U3DStartGame;
                PlayHideAnimation();
                break;
            case "Rank":
                Facade.Instance.SendNotification((int)U3DNotice.U3DRankForm);
                break;
            case "Arena":
                Facade.Instance.SendNotification((int)U3DNotice.U3DArenaMatchForm);
                break;
            case "Endless":
                Facade.Instance.SendNotification((int)U3DNotice.U3DEndlessReadyForm);
                break;
        }
    }

    public override void HideAnimationeEnd()
    {
        IsDelay = false;
        Hide();
        Facade.Instance.SendNotification(FormId);
    }

    /// <summary>
    /// The cloud's notice, on the Notice label.
    /// </summary>
    public void ShowNotice(string notice)
    {
        Transform label = transform.Find("Notice");
        label.GetComponent<UILabel>().text = notice;
        label.gameObject.SetActive(true);
    }
}
