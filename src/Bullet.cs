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
        throw new System.NotImplementedException("[Rivals]");
    }

    public void recycleSelf(bool hit)
    {
        throw new System.NotImplementedException("[Rivals]");
    }

    public void checkRotate()
    {
        throw new System.NotImplementedException("[Rivals]");
    }
}
