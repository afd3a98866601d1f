/*
 * Pulses the local scale between MaxScale and MinScale each physics step, easing with SmoothDamp.
 * It flips direction when the squared length of the scale comes within accuracy of the target's
 * squared length.
 */
using UnityEngine;

public class AutoBalloon : MonoBehaviour
{
    private Transform trans;

    private bool isExpend = true;

    private Vector3 velocity = Vector3.zero;

    private float MaxScaleLength;

    private float MinScaleLength;

    public float smoothTime = 0.2f;

    public Vector3 MaxScale;

    public Vector3 MinScale;

    public float accuracy = 0.1f;

    void Start()
    {
        trans = transform;
        MaxScaleLength = Vector3.SqrMagnitude(MaxScale);
        MinScaleLength = Vector3.SqrMagnitude(MinScale);
    }

    void FixedUpdate()
    {
        if (isExpend)
        {
            trans.localScale = Vector3.SmoothDamp(trans.localScale, MaxScale, ref velocity, smoothTime);
            // Squared magnitudes are compared, so accuracy is in squared units and only the
            // lengths must match, not the vectors; velocity is shared, so motion carries over when
            // direction flips.
            if (Vector3.SqrMagnitude(trans.localScale) - MaxScaleLength >= -accuracy)
            {
                isExpend = false;
            }
        }
        else
        {
            trans.localScale = Vector3.SmoothDamp(trans.localScale, MinScale, ref velocity, smoothTime);
            if (Vector3.SqrMagnitude(trans.localScale) - MinScaleLength <= accuracy)
            {
                isExpend = true;
            }
        }
    }
}
