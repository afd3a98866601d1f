/*
 * Abstract base for NGUI panels. Show and Hide activate or deactivate the panel's GameObject
 * through CommonUtil, and the Play methods drive the AnimatorControler components collected into
 * AnimatorControlerList. IsDelay is set true by Show and by both Play methods, and the base
 * ShowAnimationEnd clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using NorvaDex.Utils;

/// <summary>
/// 所有的UI类必须继承自该类
/// </summary>
[RequireComponent(typeof(UIPanel))]
public abstract class BaseUI : MonoBehaviour
{
    [HideInInspector]
    public Transform trans;

    [HideInInspector]
    public bool IsDelay = true;

    [HideInInspector]
    public List<AnimatorControler> AnimatorControlerList ;


    private UIPanel _panel;

    /// <summary>
    /// 所有按钮的点击事件响应
    /// </summary>
    /// <param name="obj">按下的按钮对象</param>
	public abstract void OnClick(GameObject obj);

    public abstract void HideAnimationeEnd();
	/// <summary>
    /// 自动获取属性，没必要子类自己获取了
    /// </summary>
    public UIPanel panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = GetComponent<UIPanel>();
            }
            return _panel;
        }
    }

    /// <summary>
    /// 显示Panel
    /// </summary>
    public virtual void Show()
    {
        IsDelay = true;
        if(!CommonUtil.GetActive(gameObject)){
            CommonUtil.SetActiveRecursively(gameObject, true);
        }
    }

	/// <summary>
	/// Controllers with a 进场动画延时 of at least 0 play and make the end wait. Those with only a 普通动画延时
	/// of at least 0 play without waiting. When none waits, ShowAnimationEnd runs at once.
	/// </summary>
	public virtual void PlayShowAnimation(){
		IsDelay = true;
		bool needdelay = false;
		for(int i=0;i<AnimatorControlerList.Count;i++){
			if(AnimatorControlerList[i].进场动画延时 >= 0){
				AnimatorControlerList[i].Show();
				needdelay = true;
			}else if(AnimatorControlerList[i].普通动画延时 >= 0){
				AnimatorControlerList[i].Show();
			}
		}
		if(!needdelay){
			ShowAnimationEnd();
		}
	}

	public virtual void ShowAnimationEnd(){
		if(IsDelay){
			IsDelay=false;
		}
	}

    /// <summary>
    /// 隐藏Panel
    /// </summary>
    public virtual void Hide()
    {
        // Only an active panel is deactivated, has its guide hidden through GuideManager and gets
        // the HideComplete hook, so repeated Hide calls do nothing.
        if (CommonUtil.GetActive(gameObject))
        {
            CommonUtil.SetActiveRecursively(gameObject, false);
            GuideManager.Instance.HideGuide(this);
            HideComplete();
        }
    }

    virtual protected void HideComplete()
    {

    }

	/// <summary>
	/// Depth-first walk that adds every AnimatorControler in the subtree; calling it twice on the
	/// same tree adds duplicates.
	/// </summary>
	protected void AddAnimatorControlerList(Transform parent){
		if(parent.GetComponent<AnimatorControler>()){
			AnimatorControlerList.Add(parent.GetComponent<AnimatorControler>());
		}
		for(int i=0,n = parent.childCount;i<n;i++){
			AddAnimatorControlerList(parent.GetChild(i));
		}
	}

	public virtual void PlayHideAnimation(){
		IsDelay = true;
		bool needdelay = false;
		for(int i=0;i<AnimatorControlerList.Count;i++){
			if(AnimatorControlerList[i].出场动画延时 >= 0){
				AnimatorControlerList[i].Show();
				needdelay = true;
			}
		}
		if(!needdelay){
			HideAnimationeEnd();
		}
	}
}
