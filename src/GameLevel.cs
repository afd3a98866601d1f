/// <summary>
/// Level ids (0-based, as in Level and LevelData) that unlock features.
/// </summary>
public enum GameLevel
{
    BridgeLowLight = 10
}
