/*
 * Moves a bullet forward each physics step, turning toward its target if one is set, and recycles
 * it after three seconds.
 */
using UnityEngine;

public class PlaneBullet : Bullet {
    
    private float delayTime;

    void Awake () {
        trans = transform;
        enabled = true;
    }

    void FixedUpdate () {
        float deltaTime = Time.fixedDeltaTime;
        delayTime += deltaTime;
        // At 0.02-second steps, this passes after about 150 steps.
        if (delayTime > 3) {
            recycleSelf(false);
            return;
        }
        if (null != target) {
            trans.LookAt(target);
        }
        trans.Translate(moveSpeed * deltaTime * Global.VECTOR_FORWARD, Space.Self);
        checkRotate();
    }

    public void reset (Transform posObj, Transform targetObj) {
        base.reset(posObj);
        delayTime = 0;
        target = targetObj;
        // Starts facing the player car's way, so a bullet with no target flies where the car
        // points.
        trans.rotation = PlayerCar.instance.trans.rotation;
    }
}
