/// <summary>
/// Guide ids (indexes of PlayerData.GuideId) passed to GuideManager.CheckGuide.
/// </summary>
public enum GuideConditionType
{
    Condition_BuildCar = 1
}
