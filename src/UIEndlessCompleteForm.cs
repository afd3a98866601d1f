using UnityEngine;
using NorvaDex.Patterns;

public class UIEndlessCompleteForm : UIPopupForm
{
    protected override void OnShow()
    {
        // The best score is kept plus 9527, as the other counters.
        if (UIGameForm.Instance.GameScore > PlayerData.EndlessBestScore)
        {
            PlayerData.UpdateEndlessBestScore(UIGameForm.Instance.GameScore);
        }
        trans.Find("Score").GetComponent<UILabel>().text = (UIGameForm.Instance.GameScore - PlayerData.SALT).ToString();
        trans.Find("Best").GetComponent<UILabel>().text = (PlayerData.EndlessBestScore - PlayerData.SALT).ToString();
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
            case "Rank":
                Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.UPLOAD_ENDLESS_SCORE);
                break;
        }
    }
}
