using UnityEngine;

/// <summary>
/// The time-reward popup: Get takes the reward that is due (MainUIMediator.getTimeReward).
/// </summary>
public class UITimeRewardForm : UIPopupForm
{
    protected override void OnButton(GameObject obj)
    {
        switch (obj.name)
        {
            case "Get":
                MainUIMediator.getTimeReward();
                break;
        }
    }
}
