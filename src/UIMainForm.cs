using UnityEngine;

/// <summary>
/// The first screen of the UI scene.
/// </summary>
public class UIMainForm : BasePopupUI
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
        throw new System.NotImplementedException("[Garage]");
    }

    public override void HideAnimationeEnd()
    {
        Hide();
    }

    public void ShowNotice(string notice)
    {
        throw new System.NotImplementedException("[Garage]");
    }
}
