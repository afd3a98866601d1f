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
    // The chosen pet, flying with the car.
    public Pet pet;
    // The gas left and a full tank; one unit burns for each second of driving.
    public float gas;
    public float maxGas;

    private Scene curScene;
    private float speed;
    private Transform endCam;
    private Renderer[] bodies;
    private Material[] carMaterials;

    void Awake()
    {
        instance = this;
        trans = transform;
        endCam = trans.Find("EndCam");
        bodies = GetComponentsInChildren<Renderer>();
        carMaterials = new Material[bodies.Length];
        for (int i = 0; i < bodies.Length; i++)
        {
            carMaterials[i] = bodies[i].sharedMaterial;
        }
    }

    void Start()
    {
        pet = Instantiate(Resources.Load<Pet>("Pet_EN/Pet" + Player.ChosePetId));
        pet.reset(trans);
    }

    /// <summary>
    /// At the start of that scene with a full tank of the chosen car.
    /// </summary>
    public void startOn(Scene scene)
    {
        curScene = scene;
        curSplineDis = 0f;
        speed = DTCarsData.Instance.GetSlineSpeed(Player.ChoseCarId);
        maxGas = DTCarsData.Instance.GetAbility(Player.ChoseCarId, DTCarsData.CarsAbility.Gas);
        gas = maxGas;
        place();
    }

    /// <summary>
    /// Along the spline of the current scene; a finished scene's length goes to Game.distance.
    /// Out of gas the car stops and the HUD asks for a revive; at the end of the road it has
    /// completed the race.
    /// </summary>
    void FixedUpdate()
    {
        if (!isReady || completed || failed || UIGameForm.IsGamePause)
        {
            return;
        }
        gas -= Time.fixedDeltaTime;
        if (gas <= 0f)
        {
            gas = 0f;
            UIGameForm.Instance.ShowFailed();
            return;
        }
        curSplineDis += speed * Time.fixedDeltaTime;
        float len = curScene.spline.Length;
        while (curSplineDis >= len)
        {
            if (curScene.nextScene == null)
            {
                curSplineDis = len;
                completed = true;
                showEndCam();
                break;
            }
            Game.distance += len;
            curSplineDis -= len;
            curScene = curScene.nextScene;
            len = curScene.spline.Length;
        }
        place();
    }

    private void place()
    {
        trans.position = curScene.spline.GetPositionOnSpline(getPassedTime());
        trans.rotation = curScene.spline.GetOrientationOnSpline(getPassedTime());
    }

    public Scene getCurScene()
    {
        return curScene;
    }

    public float getCurSceneLeftLen()
    {
        return curScene.spline.Length - curSplineDis;
    }

    public float getPassedTime()
    {
        return curSplineDis / curScene.spline.Length;
    }

    public void showEndCam()
    {
        if (endCam != null)
        {
            endCam.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Puts the car's own materials back on its bodies after a hit flash.
    /// </summary>
    public void resetFlashMaterial()
    {
        for (int i = 0; i < bodies.Length; i++)
        {
            bodies[i].sharedMaterial = carMaterials[i];
        }
    }
}
