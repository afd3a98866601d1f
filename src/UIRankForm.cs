using UnityEngine;
using NorvaDex.Patterns;

public class UIRankForm : BasePopupUI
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

    /// <summary>
    /// The cloud's leaderboard, a JSON array of {"n": name, "s": score}, one line an entry on List.
    /// </summary>
    public void setRankInfo(string json)
    {
        LitJsonX.JsonData entries = LitJsonX.JsonMapper.ToObject<LitJsonX.JsonData>(json);
        string text = "";
        for (int i = 0; i < entries.Count; i++)
        {
            text += (i + 1) + ". " + (string)entries[i]["n"] + "  " + (int)entries[i]["s"] + "\n";
        }
        transform.Find("List").GetComponent<UILabel>().text = text.TrimEnd('\n');
    }
}
