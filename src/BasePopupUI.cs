/*
 * Base for popup panels with an optional background sprite. Show turns the sprite on at bgAlpha
 * before the panel activates, and Hide turns it off before the panel deactivates.
 */
using UnityEngine;
using NorvaDex.Utils;

/// <summary>
/// 弹出类型的UI界面
/// </summary>
public abstract class BasePopupUI : BaseUI
{
    protected bool firstHide = true;

    //背景色
    public float bgAlpha = 1f;
    //背景
    public UISprite bg;

    /// <summary>
    /// Static, so every popup shares the first root UIPanel found; Start and Show fill it only
    /// while it is null.
    /// </summary>
    private static UIPanel root;
    void Start () {
        if(root == null) {
            root = transform.root.GetComponent<UIPanel>();
        }
    }
    public override void Show()
    {
        if(bg != null){
            bg.alpha = bgAlpha;
            CommonUtil.SetActiveSelf(bg.gameObject, true);
        }   
        if(root == null) {
            root = transform.root.GetComponent<UIPanel>();
        }
        base.Show ();
    }

    private void bgFadeOut(System.Action onComplete = null)
    {
        if (bg == null)
        {
            return;
        }
        CommonUtil.SetActiveSelf(bg.gameObject, false);
        if (onComplete != null)
        {
            onComplete.Invoke();
        }
    }

    /// <summary>
    /// firstHide is cleared even when the popup is already inactive and the early return skips the
    /// rest.
    /// </summary>
    public override void Hide()
    {
        firstHide = false;
        if (!CommonUtil.GetActive(gameObject))
        {
            return;
        }
        bgFadeOut();
        base.Hide();
    }

    public static bool HasUIShow(){
        return false;
    }

    public static int widgetCount() {
        return 0;
    }
}
