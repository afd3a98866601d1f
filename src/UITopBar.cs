using UnityEngine;

/// <summary>
/// The coins and power bar of the garage and the map.
/// </summary>
public class UITopBar : MonoBehaviour
{
    public void UpdateTopBar()
    {
        throw new System.NotImplementedException("[Garage]");
    }

    public void UpdatTime(int time)
    {
        throw new System.NotImplementedException("[Garage]");
    }

    public void SetTimeBarActive(bool isShow)
    {
        throw new System.NotImplementedException("[Garage]");
    }
}
