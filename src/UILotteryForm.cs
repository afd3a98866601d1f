using UnityEngine;
using NorvaDex.Patterns;

public class UILotteryForm : BasePopupUI
{
    // The reward kinds of Data/LotteryData ("RewardType" holds these names).
    public enum LotteryResultType
    {
        Coins,
        PetFood0,
        PetFood1,
        PetFood2,
        PetFood3
    }

    // The egg's Animation clips: [0] idle, [1] break, [2] hatching.
    public static string[] EGG_ANIMTION_STRING = new string[] { "EggIdle", "EggBreak", "EggHatch" };
    public static bool IsFreeLottery = false;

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

    public void DoLotteryOnce()
    {
        throw new System.NotImplementedException("[Popups]");
    }

    public void DoLotteryTen()
    {
        throw new System.NotImplementedException("[Popups]");
    }
}
