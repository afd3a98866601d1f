/*
 * Sets the local scale to originScale times the ratio of the screen size to RelativeResolution, by
 * width, by height or by both averaged. It then disables itself, so Update applies the scale once.
 */
using UnityEngine;

[AddComponentMenu("NorvaDex/Assist/AutoAjustSize")]
[ExecuteInEditMode]
public class AutoAjustSize:MonoBehaviour
{
    public enum AutoAJustType
    {
        BaseOnWidth,
        BaseOnHeight,
        Both
    }

    public AutoAJustType AjustType;

    public Vector2 RelativeResolution;

    public Vector3 originScale;

    void Awake()
    {
        enabled = true;
    }
	void Update()
	{
        AjustSize();
	}

    public void AjustSize()
    {
        float scale = 0;
        switch (AjustType)
        {
            case AutoAJustType.BaseOnWidth:
                scale = ((float)Screen.width) / RelativeResolution.x;
                break;
            case AutoAJustType.BaseOnHeight:
                scale = ((float)Screen.height) / RelativeResolution.y;
                break;
            default:
                // Both averages the two ratios: a 1920x1080 screen against a 960x540 reference
                // gives (2 + 2) * 0.5 = 2.
                scale = ((float)Screen.width) / RelativeResolution.x + ((float)Screen.height) / RelativeResolution.y;
                scale *= 0.5f;
                break;
        }

        transform.localScale = originScale * scale;
        // Disabling stops Update from running again; Awake re-enables the component, and AjustSize
        // can still be called directly.
        enabled = false;
    }
}
