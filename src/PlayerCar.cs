using UnityEngine;

/// <summary>
/// The player's car: it drives along the scenes' splines.
/// </summary>
public class PlayerCar : MonoBehaviour
{
    // The names are the driver's Animation clip names.
    public enum ManAnimState
    {
        None,
        Drive,
        Chijing,
        Huitou,
        Rocket
    }

    public static PlayerCar instance;
    public static bool completed;
    public static bool failed;
    public static bool isReady;
    public static int carTrialedIdx;
    public static float curSplineDis;
    public static int defenseHurtCount;

    public Transform trans;

    void Awake()
    {
        instance = this;
        trans = transform;
    }

    public Scene getCurScene()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public float getCurSceneLeftLen()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public float getPassedTime()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public void showEndCam()
    {
        throw new System.NotImplementedException("[Race]");
    }

    public void resetFlashMaterial()
    {
        throw new System.NotImplementedException("[Race]");
    }
}
