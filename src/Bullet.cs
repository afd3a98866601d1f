using UnityEngine;

/// <summary>
/// Base of the bullets (PlaneBullet): placed at a point, flies, and goes back to its pool.
/// </summary>
public class Bullet : MonoBehaviour
{
    public Transform trans;
    public Transform target;
    public float moveSpeed;

    public void reset(Transform posObj)
    {
        trans.position = posObj.position;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Back to its pool: inactive, without a target, until the next reset.
    /// </summary>
    public void recycleSelf(bool hit)
    {
        target = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps the bullet level: no roll.
    /// </summary>
    public void checkRotate()
    {
        Vector3 rot = trans.eulerAngles;
        rot.z = 0f;
        trans.eulerAngles = rot;
    }
}
