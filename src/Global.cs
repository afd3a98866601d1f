using UnityEngine;
using NorvaDex.Patterns;

/// <summary>
/// Shared values of the race code and the two free-offer shortcuts of the garage.
/// </summary>
public class Global
{
    public static readonly Vector3 VECTOR_ZERO = new Vector3(0f, 0f, 0f);
    public static readonly Vector3 VECTOR_ONE = new Vector3(1f, 1f, 1f);
    public static readonly Vector3 VECTOR_FORWARD = new Vector3(0f, 0f, 1f);
    public static readonly Vector3 VECTOR_BACK = new Vector3(0f, 0f, -1f);
    public static readonly Vector3 VECTOR_UP = new Vector3(0f, 1f, 0f);
    public static readonly Vector3 VECTOR_DOWN = new Vector3(0f, -1f, 0f);
    public static readonly Vector3 VECTOR_LEFT = new Vector3(-1f, 0f, 0f);
    public static readonly Vector3 VECTOR_RIGHT = new Vector3(1f, 0f, 0f);

    /// <summary>
    /// Speed-state boost times the spline length: 40/1000 on a 100-long spline, NpcCar's start value.
    /// </summary>
    public const float CAR_SPEED_STATE_INVERSE_RATIO = 4f;

    public enum Axis
    {
        Back,
        Down,
        Forward,
        Left,
        Right,
        Up
    }

    /// <summary>
    /// Opens the buy-power popup.
    /// </summary>
    public static void getFreePower()
    {
        Facade.Instance.SendNotification((int)U3DNotice.U3DBuyPowerForm);
    }

    /// <summary>
    /// Opens the buy-coins popup, in the race through the race's mediator.
    /// </summary>
    public static void getFreeGold()
    {
        if (GameUIMediator.Instance != null && Facade.Instance.HasMediator(GameUIMediator.Instance.MediatorName))
        {
            Facade.Instance.SendNotification(NorvaDex.Constant.NotificationName.POPUP_BUY_COINS);
        }
        else
        {
            Facade.Instance.SendNotification((int)U3DNotice.U3DBuyCoinsForm);
        }
    }
}
