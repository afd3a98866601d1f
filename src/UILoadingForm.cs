using UnityEngine;

/// <summary>
/// Loads LoadSceneName, then shows the form LoadFormId names (MainUIMediator.OnRegister).
/// </summary>
public class UILoadingForm : BaseUI
{
    public static int LoadFormId = 7;
    public static string LoadSceneName = GameConfig.SCENE_MAIN_UI;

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
    }

    public override void HideAnimationeEnd()
    {
        Hide();
    }

    public void StartLoad()
    {
        throw new System.NotImplementedException("[Garage]");
    }
}
