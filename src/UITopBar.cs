using UnityEngine;

/// <summary>
/// The coins and power bar of the garage and the map: CoinBar/Label, PowerBar/Label and the time
/// to the next power on TimeBar/Label.
/// </summary>
public class UITopBar : MonoBehaviour
{
    public void UpdateTopBar()
    {
        transform.Find("CoinBar/Label").GetComponent<UILabel>().text = (PlayerData.Coins - PlayerData.SALT).ToString();
        transform.Find("PowerBar/Label").GetComponent<UILabel>().text = (PlayerData.Power - PlayerData.SALT).ToString();
    }

    /// <summary>
    /// Seconds left to the next power, shown as minutes and seconds.
    /// </summary>
    public void UpdatTime(int time)
    {
        transform.Find("TimeBar/Label").GetComponent<UILabel>().text = string.Format("{0:D2}:{1:D2}", time / 60, time % 60);
    }

    public void SetTimeBarActive(bool isShow)
    {
        transform.Find("TimeBar").gameObject.SetActive(isShow);
    }
}
