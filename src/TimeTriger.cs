/*
 * Drives power regeneration. If power is finite and below MAX_POWER at Awake, it starts the
 * player's interval and ticks it each second, and it hides the time bar once power is full or
 * infinite.
 */
using UnityEngine;
using Logic;
public class TimeTriger : MonoBehaviour
{

    void Awake()
    {
        if (!PlayerData.IsInfinitePower && PlayerData.Power < GameConfig.MAX_POWER)
        {
            Player.GetInstance().InitInterval();
            InvokeRepeating("UpdateTime", 0, 1);
        }
    }

    void UpdateTime()
    {
        if (!PlayerData.IsInfinitePower && PlayerData.Power < GameConfig.MAX_POWER)
        {
            Player.GetInstance().UpdateInterval();
        }
        else
        {
            MainUIMediator.SetTimeBarActive(false);
        }
    }
}
