/*
 * Pauses the race while shown: OnShow sets UIGameForm.IsGamePause, which halts the HUD's Update,
 * and the end of the hide animation clears it.
 */
using UnityEngine;
using NorvaDex.Patterns;

public class UIPauseForm : UIPopupForm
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
                Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.LOAD_GAME_UI_SCENE);
                break;
        }
    }

    public override void HideAnimationeEnd()
    {
        // The base pops this form from the mediator's stack before the race resumes.
        base.HideAnimationeEnd();
        UIGameForm.IsGamePause = false;
    }
}
