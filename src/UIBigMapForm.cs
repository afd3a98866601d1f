using UnityEngine;

/// <summary>
/// The level map.
/// </summary>
public class UIBigMapForm : BasePopupUI
{
    public static UIBigMapForm Instance = null;
    public static bool HasActive = false;

    void Awake()
    {
        Instance = this;
    }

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
        throw new System.NotImplementedException("[Garage]");
    }

    public override void HideAnimationeEnd()
    {
        Hide();
    }

    public void PressLevelButton(int levelId)
    {
        throw new System.NotImplementedException("[Garage]");
    }

    public void UpdateTopBar()
    {
        throw new System.NotImplementedException("[Garage]");
    }

    public void UpdateTimeBar(int time)
    {
        throw new System.NotImplementedException("[Garage]");
    }

    public void SetTimeBarActive(bool isShow)
    {
        throw new System.NotImplementedException("[Garage]");
    }

    public void GetTimeReward()
    {
        throw new System.NotImplementedException("[Garage]");
    }

    public void UpdateGiftCenterButtDot()
    {
        throw new System.NotImplementedException("[Garage]");
    }
}
