using UnityEngine;
using System.Collections;
using NorvaDex.Utils;

/// <summary>
/// The entrance, idle and exit animation of a piece of a form. Each plays after its own delay
/// (a negative delay: none), as the clip of that name on the object's Animation when it has one.
/// Show() plays the entrance when the form is being shown (its Show ran this frame) or the piece
/// has just been turned on, else the exit. When the last pending piece of the form is done, the
/// form gets ShowAnimationEnd or HideAnimationeEnd, once.
/// </summary>
public class AnimatorControler : MonoBehaviour
{
    public float 进场动画延时 = 0f;
    public float 普通动画延时 = -1f;
    public float 出场动画延时 = 0f;

    private bool pending;
    private int enabledFrame = -1;

    public void Show()
    {
        BaseUI form = Form();
        bool entering = enabledFrame == Time.frameCount
            || (form != null && CommonUtil.LastChecked == form.gameObject && CommonUtil.LastCheckedFrame == Time.frameCount);
        pending = !entering || 进场动画延时 >= 0;
        if (gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            StartCoroutine(Play(entering));
        }
        else if (pending)
        {
            // A piece that is off has nothing to play; it is done on the next frame.
            DelayInvoke.delayDo(delegate { Done(entering); }, 0f);
        }
    }

    private IEnumerator Play(bool entering)
    {
        if (entering)
        {
            if (进场动画延时 >= 0)
            {
                yield return StartCoroutine(PlayClip("进场动画", 进场动画延时));
                Done(true);
            }
            if (普通动画延时 >= 0)
            {
                yield return StartCoroutine(PlayClip("普通动画", 普通动画延时));
            }
        }
        else
        {
            yield return StartCoroutine(PlayClip("出场动画", 出场动画延时));
            Done(false);
        }
    }

    private IEnumerator PlayClip(string clipName, float delay)
    {
        yield return new WaitForSeconds(delay);
        Animation anim = GetComponent<Animation>();
        if (anim != null && anim[clipName] != null)
        {
            anim.Play(clipName);
            while (anim.IsPlaying(clipName))
            {
                yield return null;
            }
        }
    }

    private BaseUI Form()
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            BaseUI form = t.GetComponent<BaseUI>();
            if (form != null)
            {
                return form;
            }
        }
        return null;
    }

    private void Done(bool entering)
    {
        if (!pending)
        {
            return;
        }
        pending = false;
        BaseUI form = Form();
        if (form == null)
        {
            return;
        }
        for (int i = 0; i < form.AnimatorControlerList.Count; i++)
        {
            if (form.AnimatorControlerList[i].pending)
            {
                return;
            }
        }
        if (entering)
        {
            form.ShowAnimationEnd();
        }
        else
        {
            form.HideAnimationeEnd();
        }
    }

    void OnEnable()
    {
        enabledFrame = Time.frameCount;
    }

    void OnDisable()
    {
        pending = false;
    }
}
