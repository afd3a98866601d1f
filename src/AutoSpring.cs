/*
 * Moves the local position back and forth between MaxPosition and MinPosition each physics step,
 * easing with SmoothDamp. It flips direction when the squared length of the position comes within
 * 0.001 of the target's squared length.
 */
using UnityEngine;

public class AutoSpring : MonoBehaviour
{
    private Transform trans;

    private bool isExpend = true;

    private Vector3 velocity = Vector3.zero;

    private float MaxLength;

    private float MinLength;

    public float smoothTime = 0.2f;

    public bool isLocal = true;

    public Vector3 MaxPosition;

    public Vector3 MinPosition;

    void Start()
    {
        trans = transform;
        MaxLength = Vector3.SqrMagnitude(MaxPosition);
        MinLength = Vector3.SqrMagnitude(MinPosition);
    }

    void FixedUpdate()
    {
        if (isExpend)
        {
            trans.localPosition = Vector3.SmoothDamp(trans.localPosition, MaxPosition, ref velocity, smoothTime);
            // Only distances from the parent origin are compared, so two different points with
            // equal length count as arrived; the 0.001 tolerance is in squared units.
            if (Vector3.SqrMagnitude(trans.localPosition) - MaxLength >= -0.001f)
            {
                isExpend = false;
            }
        }
        else
        {
            trans.localPosition = Vector3.SmoothDamp(trans.localPosition, MinPosition, ref velocity, smoothTime);
            if (Vector3.SqrMagnitude(trans.localPosition) - MinLength <= 0.001f)
            {
                isExpend = true;
            }
        }
    }
}
