// Stand-in for the Spline component (a path asset): its control points are its child transforms, in child order,
// joined by straight pieces; a parameter t in [0, 1] is that share of the path's length.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
    private List<Vector3> Points()
    {
        List<Vector3> list = new List<Vector3>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i).position);
        return list;
    }

    public float Length
    {
        get
        {
            List<Vector3> p = Points();
            float len = 0f;
            for (int i = 1; i < p.Count; i++) len += Vector3.Distance(p[i - 1], p[i]);
            return len;
        }
    }

    public Vector3 GetPositionOnSpline(float param)
    {
        List<Vector3> p = Points();
        if (p.Count == 0) return transform.position;
        int seg;
        float f;
        Locate(p, param, out seg, out f);
        return seg < 0 ? p[0] : Vector3.Lerp(p[seg], p[seg + 1], f);
    }

    public Quaternion GetOrientationOnSpline(float param)
    {
        List<Vector3> p = Points();
        int seg;
        float f;
        Locate(p, param, out seg, out f);
        return seg < 0 ? transform.rotation : Quaternion.LookRotation(p[seg + 1] - p[seg], Vector3.up);
    }

    // The piece holding the point at that share of the length, and how far along it the point is.
    private static void Locate(List<Vector3> p, float param, out int seg, out float f)
    {
        seg = -1;
        f = 0f;
        float total = 0f;
        for (int i = 1; i < p.Count; i++) total += Vector3.Distance(p[i - 1], p[i]);
        float left = Mathf.Clamp01(param) * total;
        for (int i = 1; i < p.Count; i++)
        {
            float d = Vector3.Distance(p[i - 1], p[i]);
            if (d <= 0f) continue;
            seg = i - 1;
            if (left <= d)
            {
                f = left / d;
                return;
            }
            left -= d;
            f = 1f;
        }
    }
}
