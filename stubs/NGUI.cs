// Stand-in for NGUI (the UI widget library): labels, sprites and sliders that keep the values set on them; panels;
// the button message that a tap sends on by name.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] private Color mColor = Color.white;

    public Color color { get { return mColor; } set { mColor = value; } }

    // The colour's alpha, as in NGUI.
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
}

public class UISprite : UIWidget
{
    [SerializeField] private string mSpriteName = "";

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public string text { get { return mText; } set { mText = value; } }
}

public class UIPanel : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
    [SerializeField] private float mValue;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

// On a tap, sends functionName (with the button) to target, or to the button's own object when target is null.
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    private void OnClick()
    {
        (target != null ? target : gameObject).SendMessage(functionName, gameObject);
    }
}
