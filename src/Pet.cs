/*
 * Places a pet under a given parent and switches the Animation on its "Body" child between the fly
 * and skill clips. Clip names come from the enum's ToString, so the clips must be named "Fly" and
 * "Skill".
 */
using UnityEngine;

public class Pet : MonoBehaviour {

    [HideInInspector]
    public Transform trans;

    public enum petAnimState{
        Fly = 0,
        Skill,
    }

    private Animation anim;
    
    void Awake () {
        trans = transform;
        // The pet acts only through calls to reset, doSkill and animOver.
        enabled = false;
    }

    public void reset (Transform parent) {
        trans.parent = parent;
        trans.localPosition = Global.VECTOR_ZERO;
        trans.localEulerAngles = Global.VECTOR_ZERO;
        trans.localScale = Global.VECTOR_ONE;
        // anim is set only here, so reset must run before doSkill or animOver.
        anim = trans.Find("Body").GetComponent<Animation>();
        anim.Play(petAnimState.Fly.ToString());
    }

    public void doSkill() {
        anim.Play(petAnimState.Skill.ToString());
    }

    public void animOver(petAnimState state) {
        switch (state) {
        // Only the end of Skill is handled; the pet returns to flying.
        case petAnimState.Skill:
            anim.Play(petAnimState.Fly.ToString());
            break;
        }
    }
}
