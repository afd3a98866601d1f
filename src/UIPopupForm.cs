using UnityEngine;
using NorvaDex.Patterns;

/// <summary>
/// A popup that plays its show animation on Show, its hide animation on Close, and when that ends
/// leaves the popup stack of the mediator that runs: the garage's when it is registered, else the
/// race's.
/// </summary>
public abstract class UIPopupForm : BasePopupUI
{
    /// <summary>
    /// The frame whose Escape press a form (or UIReviveForm) has taken: one press, one form.
    /// </summary>
    public static int escapeFrame = -1;

    public override void Show()
    {
        base.Show();
        if (trans == null)
        {
            trans = transform;
            AddAnimatorControlerList(trans);
        }
        OnShow();
        PlayShowAnimation();
    }

    /// <summary>
    /// A form's own part of each Show, before its show animation.
    /// </summary>
    protected virtual void OnShow()
    {
    }

    public override void OnClick(GameObject obj)
    {
        if (IsDelay)
            return;
        if (obj.name == "Close")
        {
            PlayHideAnimation();
        }
        else
        {
            OnButton(obj);
        }
    }

    /// <summary>
    /// A form's other buttons, under the same IsDelay guard as Close.
    /// </summary>
    protected virtual void OnButton(GameObject obj)
    {
    }

    /// <summary>
    /// Escape does what the popup's Close does (a form without one, as UIMainForm, stays).
    /// </summary>
    private void Update()
    {
        Transform close = transform.Find("Close");
        if (close != null && IsEscape())
        {
            OnClick(close.gameObject);
        }
    }

    /// <summary>
    /// True for the form on top, once per Escape press, unless it is delayed or a guide is up.
    /// </summary>
    protected bool IsEscape()
    {
        if (!Input.GetKeyDown(KeyCode.Escape) || escapeFrame == Time.frameCount || IsDelay || GuideManager.Instance.IsShowGuide
            || !(InMainUI() ? MainUIMediator.isCurrentTransform(trans) : GameUIMediator.isCurrentTransform(trans)))
        {
            return false;
        }
        escapeFrame = Time.frameCount;
        return true;
    }

    public override void HideAnimationeEnd()
    {
        Hide();
        if (InMainUI())
        {
            MainUIMediator.ClosePopupUI(trans);
        }
        else
        {
            GameUIMediator.ClosePopupUI(trans);
        }
    }

    /// <summary>
    /// True when MainUIMediator is registered (the UI scene), false in the race.
    /// </summary>
    protected static bool InMainUI()
    {
        return MainUIMediator.Instance != null && Facade.Instance.HasMediator(MainUIMediator.Instance.MediatorName);
    }

    /// <summary>
    /// Asks for the payment when paying is enabled; the answer comes to the mediator.
    /// </summary>
    protected static void Pay(int billingId)
    {
        if (RiseSdk.Instance.IsPayEnabled())
        {
            RiseSdk.Instance.Pay(billingId);
        }
    }

    /// <summary>
    /// Plays the hide animation when the popup is shown (a payment's answer may come when it is not).
    /// </summary>
    protected void HideIfActive()
    {
        if (gameObject.activeInHierarchy)
        {
            PlayHideAnimation();
        }
    }
}
