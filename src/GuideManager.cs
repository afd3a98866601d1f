/// <summary>
/// The first-run guide. A step is pending while the player is still guiding and the step's flag
/// in PlayerData.GuideId is still set (the flags start set on a new install).
/// </summary>
public class GuideManager
{
    private static GuideManager instance;

    public static GuideManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuideManager();
            }
            return instance;
        }
    }

    private BaseUI guideForm;

    /// <summary>
    /// A step stays on screen over its form until that form is hidden.
    /// </summary>
    public bool IsShowGuide
    {
        get { return guideForm != null && guideForm.gameObject.activeInHierarchy; }
    }

    public bool CheckGuide(int guideId)
    {
        return PlayerData.IsGuiding && PlayerData.GuideId[guideId];
    }

    /// <summary>
    /// Shows the step over the form and records it as shown. The free revive (52) is the last
    /// step: the guide ends with it.
    /// </summary>
    public void ShowGuide(int guideId, BaseUI form)
    {
        guideForm = form;
        PlayerData.UpdateGuideId(guideId, false);
        if (guideId == 52)
        {
            PlayerData.UpdateIsGuiding(false);
        }
    }

    /// <summary>
    /// The step over that form is over once the form has been hidden.
    /// </summary>
    public void HideGuide(BaseUI form)
    {
        if (guideForm == form)
        {
            guideForm = null;
        }
    }
}
