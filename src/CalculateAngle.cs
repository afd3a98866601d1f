using UnityEngine;

public class CalculateAngle
{
    /// <summary>
    /// The angle in degrees between the line from one screen point to the other and the
    /// horizontal, from -90 to 90 whichever way the swipe goes: 0 is level, 90 straight up or down.
    /// </summary>
    public static float getAngle(Vector3 from, Vector3 to)
    {
        float dx = to.x - from.x;
        float dy = to.y - from.y;
        if (dx == 0f)
        {
            return dy < 0f ? -90f : 90f;
        }
        return Mathf.Atan(dy / dx) * Mathf.Rad2Deg;
    }
}
