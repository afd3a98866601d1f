/*
 * Drives a computer-controlled rival car along the track spline of its current Scene, placing it
 * each physics step from a 0..1 spline parameter (passedTime) plus a sideways lane offset on the
 * carBody child. Awake builds the driver model and effects, and Start runs init, which resets
 * state and disables the component until readyGo turns it on. In normal races npcMove derives the
 * position from a lead distance ahead of the player (playerDisZ). In prop racing propNpcMove
 * advances passedTime by moveSpeed, and pickups, hits and prop use come in through eatProp,
 * enemyUseProp and useProp. Each FixedUpdate runs updateState's timers first, then one move
 * method, then move() to set the transform.
 */
using UnityEngine;

public class NpcCar : MonoBehaviour
{
    /// <summary>
    /// Awake turns this into a unit direction in wheelDir and scales it by 1500; anything outside
    /// the listed axes falls back to down.
    /// </summary>
    public Global.Axis wheelAxis = Global.Axis.Down;

    private Rigidbody _rigidbody;

    /// <summary>
    /// Fetches and caches the Rigidbody on this object on first use. The Unity null check makes a
    /// destroyed component be fetched again. Awake falls back to carBody's Rigidbody when this
    /// returns null.
    /// </summary>
    public Rigidbody rigidbody
    {
        get
        {
            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }

            return _rigidbody;
        }
    }

    /// <summary>
    /// Static, so it holds the last NpcCar to run Awake.
    /// </summary>
    public static NpcCar instance;

    /// <summary>
    /// Static lead of the NPC over the player along the track, in spline length units. init sets it
    /// to 0.2 and npcMove caps it at Game.npcMaxDis. A negative value means the player has passed
    /// the NPC.
    /// </summary>
    public static float playerDisZ;
    /// <summary>
    /// -1 means no spline yet; updateScene rescales speed only once a previous length above zero
    /// exists.
    /// </summary>
    private float curSplineLen = -1f;
    private float roadWidth = 5.5f;

    /// <summary>
    /// Seconds left of the speed boost, or -1 when no boost is running.
    /// </summary>
    private float speedTime = -1f;

    /// <summary>
    /// Awake replaces this with 15, so move lerps the lane offset by fixedDeltaTime * 15 each step.
    /// At a 0.02 s step that closes 30% of the gap.
    /// </summary>
    private float carMoveXSpeed = 5f;
    private float springDownForce = -0.5f;
    private float superSpringDownForce = -0.5f;

    /// <summary>
    /// Static; set once the player catches the NPC, and from then on FixedUpdate returns early.
    /// </summary>
    public static bool catched;

    private Ray ray = new Ray();

    /// <summary>
    /// 100 lies outside the lanes -1..1, so the first findObstacle never treats a lane as just
    /// left.
    /// </summary>
    private int lastRoadIdx = 100;
    /// <summary>
    /// Static extra lead from speed pickups taken while slowDown is set; npcMove bleeds it into
    /// playerDisZ.
    /// </summary>
    public static float disOffset;
    /// <summary>
    /// Static count of Awake calls, never reset here; only the first car gets the ManNpc_EN driver.
    /// </summary>
    public static int createIdx;

    public Transform carTrans;
    public Transform[] wheels;

    public BoxCollider defCollider;
    public GameObject rocketPrefab;
    public Transform innerCarBody;
    public Transform effectPrefab;
    [HideInInspector]
    public Game.PropType curPropType = Game.PropType.None;
    [HideInInspector]
    public Transform carBody;

    /// <summary>
    /// Spline fraction covered per second. 0.06 crosses a spline in about 16.7 s, and it is
    /// rescaled whenever the spline length changes.
    /// </summary>
    private float initSpeed = 60f / 1000f;
    private float moveSpeed = 60f / 1000f;

    /// <summary>
    /// Extra spline fraction per second while boosted, recomputed as CAR_SPEED_STATE_INVERSE_RATIO
    /// / curSplineLen.
    /// </summary>
    private float speedStateSpeed = 40f / 1000f;

    public int NpcCarId;
    /// <summary>
    /// Race position passed to Game for prop choice and targeting. UFO, missile and lane dodging
    /// all need rankIdx &gt; 1, i.e. a car in front.
    /// </summary>
    private int rankIdx = 1;

    /// <summary>
    /// resetNpcIQ maps level 1 to Easy, 3 to Hard and anything else to Normal.
    /// </summary>
    public enum NpcIQ
    {
        None,
        Easy,
        Normal,
        Hard,
    }

    private NpcIQ iq = NpcIQ.Normal;
    //--------curRuntime data----------
    private Scene curScene;
    private Spline curSpline;
    private Transform trans;
    private Vector3 wheelDir;

    /// <summary>
    /// Position on curSpline as a spline parameter; move clamps it to 0..1 before sampling.
    /// </summary>
    private float passedTime = 0f;

    private Animation carAnim;
    private Animation manAnim;

    private Rigidbody rigid;

    /// <summary>
    /// Target local X of carBody for the lane: -roadWidth, 0 or +roadWidth.
    /// </summary>
    private float roadPosX = 0f;

    /// <summary>
    /// Lane index, kept in -1..1 by updateRoadIdx.
    /// </summary>
    private int roadIdx = 0;

    private GameObject rocketObj;
    /// <summary>
    /// True while the NPC pulls away from the player at npcLeave; false while it falls back at
    /// npcSlowDown.
    /// </summary>
    private bool disUpState = true;
    private bool speedState = false;
    private GameObject effectObjs;
    private Transform speedEffect;
    private bool superSpringState = false;
    private bool springState = false;
    private float springTime = 0f;
    private LayerMask roadLayerMask;
    private Transform detectRoadObj;

    /// <summary>
    /// slowDown lets speed pickups add to disOffset and drains disOffset into playerDisZ.
    /// realSlowDown marks the final phase, in which the NPC can be caught.
    /// </summary>
    private bool slowDown = false;
    private float rocketTime = 0f;
    private bool rocketState = false;
    private float jumpTime = 0f;
    private bool jumpState = false;
    private bool realSlowDown = false;
    private float shieldTime = 10f;
    /// <summary>
    /// Limits random lane changes to one per second.
    /// </summary>
    private bool canRandChangeRoad = true;

    private Transform ufoPos;
    private Transform aimArrowPos;

    /// <summary>
    /// beAttackedStop halts prop-race movement for 1 s after a missile hit. beAttackedSpeedDown
    /// keeps updateState from easing moveSpeed back after a banana or UFO.
    /// </summary>
    private bool beAttackedStop = false;
    private bool beAttackedSpeedDown = false;

    private bool shieldState = false;
    private Transform shieldEf = null;

    /// <summary>
    /// True during the 0.5 s before a banana is dropped; non-Easy pickups keep the banana in that
    /// window.
    /// </summary>
    private bool bananaReadying = false;

    private Transform missilePos = null;

    /// <summary>
    /// Missile aimed at this car; updateScene moves it into each new scene and resets it.
    /// </summary>
    private Item trackMissile = null;

    void Awake()
    {
        // Incremented before the driver is chosen, so the first car sees 1.
        ++createIdx;

        instance = this;
        trans = transform;
        // Needs a child named Npc; the lane offset, tweens and rocket lift all act on this child.
        carBody = trans.Find("Npc");
        carAnim = carBody.GetComponent<Animation>();
        carAnim.Stop();

        Transform manObj = null;
        if (createIdx == 1)
        {
            manObj = Instantiate(Resources.Load<Transform>("Car_EN/ManNpc_EN"));
        }
        else
        {
            int minManRoleId = Player.ChoseRoleId;
            // A driver above the player's role, up to role 4; a player on role 4 meets role 4.
            int maxManRoleId = 4;
            if (minManRoleId < maxManRoleId)
            {
                minManRoleId++;
            }

            // The int overload of Random.Range excludes its upper bound, so +1 lets role 4 be
            // drawn; for example a player role of 2 yields 3 or 4.
            int manRoleId = UnityEngine.Random.Range(minManRoleId, maxManRoleId + 1);
            manObj = Instantiate(Resources.Load<Transform>("Car_EN/Man" + manRoleId + "_EN"));
        }
        manObj.parent = carBody;
        // The first car's driver sits at the origin at scale 1; the others are lowered 0.15 and
        // scaled by 1.25.
        manObj.localPosition = Vector3.up * (createIdx == 1 ? 0f : -0.15f);
        manObj.localScale = Global.VECTOR_ONE * (createIdx == 1 ? 1f : 1.25f);
        manObj.localEulerAngles = Global.VECTOR_ZERO;
        manAnim = manObj.Find("Body").GetComponent<Animation>();
        manAnim.Stop();
        rigid = rigidbody;
        if (null == rigid)
        {
            rigid = carBody.GetComponent<Rigidbody>();
        }
        if (null == defCollider)
        {
            defCollider = trans.GetComponent<BoxCollider>();
        }

        // One effect instance holds the SpeedEffect and ShieldEffect children. It and the rocket
        // are parented to carBody so they follow the lane offset.
        Transform effObj = Instantiate(effectPrefab);
        speedEffect = effObj.Find("SpeedEffect");
        effectObjs = effObj.gameObject;
        shieldEf = effObj.Find("ShieldEffect");
        rocketObj = Instantiate(rocketPrefab) as GameObject;
        rocketObj.transform.parent = carBody;
        rocketObj.transform.localPosition = Global.VECTOR_ZERO;
        rocketObj.transform.localEulerAngles = Global.VECTOR_ZERO;
        effObj.parent = carBody;
        effObj.localPosition = Global.VECTOR_ZERO;
        effObj.localEulerAngles = Global.VECTOR_ZERO;

        switch (wheelAxis)
        {
            case Global.Axis.Back:
                wheelDir = Global.VECTOR_BACK;
                break;
            case Global.Axis.Down:
                wheelDir = Global.VECTOR_DOWN;
                break;
            case Global.Axis.Forward:
                wheelDir = Global.VECTOR_FORWARD;
                break;
            case Global.Axis.Left:
                wheelDir = Global.VECTOR_LEFT;
                break;
            case Global.Axis.Right:
                wheelDir = Global.VECTOR_RIGHT;
                break;
            case Global.Axis.Up:
                wheelDir = Global.VECTOR_UP;
                break;
            default:
                wheelDir = Global.VECTOR_DOWN;
                break;
        }

        wheelDir *= 1500f;

        roadWidth = Game.instance.roadWidth;
        roadLayerMask = LayerMask.GetMask("Road");

        detectRoadObj = carBody.Find("DetectRoad");

        ufoPos = carBody.Find("UFO");
        aimArrowPos = carBody.Find("AimArrow");
        missilePos = carBody.Find("Missile");

        // Lane changes lerp at 15 per second.
        carMoveXSpeed = 5f * 3f;

        // Prop racing halves the collider's depth and its centre along z, e.g. size.z 4 with
        // center.z 1 becomes 2 and 0.5.
        if (Game.propRacing && null != defCollider)
        {
            Vector3 col = defCollider.center;
            col.z = col.z * 0.5f;
            defCollider.center = col;

            col = defCollider.size;
            col.z = col.z * 0.5f;
            defCollider.size = col;
        }
    }

    void Start()
    {
        init();
    }

    void FixedUpdate()
    {
        // Any of these flags stops the whole step, the timers in updateState included.
        if (UIGameForm.IsGamePause || PlayerCar.completed || PlayerCar.failed || catched || !PlayerCar.isReady || Game.levelComplete)
        {
            return;
        }

        // Timers and speed easing run first, so a boost or an expiry takes effect in the same
        // step's movement.
        updateState();

        if (Game.propRacing)
        {
            // While stopped by a missile, the car stays in place; its timers still ran above.
            if (!beAttackedStop)
            {
                propNpcMove();
            }
            else
            {
                return;
            }
        }
        else
        {
            npcMove();
        }
    }

    private void init()
    {
        missilePos.gameObject.SetActive(true);
        ufoPos.gameObject.SetActive(false);
        aimArrowPos.gameObject.SetActive(false);

        rocketObj.SetActive(false);
        effectObjs.SetActive(true);
        Transform effectsTrans = effectObjs.transform;
        // Every child effect is switched off while the parent stays active, so each one can be
        // toggled on its own later.
        for (int i = effectsTrans.childCount - 1; i >= 0; i--)
        {
            effectsTrans.GetChild(i).gameObject.SetActive(false);
        }

        Vector3 pos = carBody.localPosition;
        // On the first init the car starts in a random side lane. pos.x places it at once, and
        // updateRoadIdx sets the matching target.
        if (roadIdx == 0)
        {
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                pos.x = -roadWidth;
                updateRoadIdx(-1);
            }
            else
            {
                pos.x = roadWidth;
                updateRoadIdx(1);
            }
        }

        updateScene(PlayerCar.instance.getCurScene());

        shieldTime = 10f;
        bananaReadying = false;
        shieldState = false;
        beAttackedStop = false;
        beAttackedSpeedDown = false;
        curPropType = Game.PropType.None;
        rankIdx = 0;
        catched = false;
        realSlowDown = false;
        jumpTime = 0f;
        jumpState = false;
        lastRoadIdx = 100;
        disOffset = 0f;
        rocketState = false;
        rocketTime = -1f;
        slowDown = false;
        speedTime = -1f;
        speedState = false;
        disUpState = true;
        // A placeholder lead and position; readyGo later derives passedTime from playerDisZ.
        playerDisZ = 0.2f;
        carBody.localPosition = pos;
        carBody.localEulerAngles = Global.VECTOR_ZERO;

        this.trans.eulerAngles = Global.VECTOR_ZERO;
        pos = Global.VECTOR_ZERO;
        pos.z = 0.2f;
        this.trans.position = pos;

        playAnim(PlayerCar.ManAnimState.Drive);

        // With the component disabled, FixedUpdate does not run until readyGo sets enabled back.
        enabled = false;
    }

    private void npcMove()
    {
        if (null == curScene)
        {
            updateScene(PlayerCar.instance.getCurScene());
        }

        if (Game.gameMode == Game.GameMode.Rand)
        {
            UIGameForm.Instance.UpdateEnemyDis();

            UIGameForm.Instance.UpdateNpcCarDistance(playerDisZ, carBody.position);
        }

        float fixedTime = Time.fixedDeltaTime;
        // The lead grows at npcLeave per second until it passes npcMaxDis and then shrinks at
        // npcSlowDown. For example, with npcLeave 5 and a 0.02 s step, it grows by 0.1 per step.
        if (disUpState)
        {
            playerDisZ += fixedTime * Game.npcLeave;
            if (playerDisZ > Game.npcMaxDis)
            {
                disUpState = false;

                slowDown = true;
            }
        }
        else
        {
            playerDisZ -= fixedTime * Game.npcSlowDown;
        }

        // Hands 10% of disOffset to the lead each step. An offset of 3 gives 0.3 now and 0.27
        // next, and adds up to the full 3 over time.
        if (slowDown || realSlowDown)
        {
            float oldDisOffset = disOffset;
            disOffset = Mathf.Lerp(disOffset, 0f, 0.1f);
            playerDisZ += (oldDisOffset - disOffset);
        }

        if (playerDisZ > Game.npcMaxDis)
        {
            playerDisZ = Game.npcMaxDis;
        }
        else if (playerDisZ < 0f && realSlowDown && !catched)
        {
            catched = true;

            Game.levelComplete = true;
            UIGameForm.Instance.HideNpcCarDistance();

            PlayerCar.instance.getCurScene().checkRangeCrashItem(250f * 250f);

            Scene nextScene = PlayerCar.instance.getCurScene().nextScene;
            if (nextScene != null)
            {
                nextScene.checkRangeCrashItem(250f * 250f);
            }
            DelayInvoke.delayDo(()=> {
                PlayerCar.instance.showEndCam();
            }, 0.5f);
            DelayInvoke.delayDo(()=> {
                UIGameForm.Instance.CatchNPCCar();
            }, 3f);
        }
        else if (playerDisZ < Game.npcMinDis && !realSlowDown)
        {
            if (slowDown || !disUpState)
            {
                slowDown = false;
                disUpState = true;
                disOffset = 0f;
            }
        }

        // If the lead still fits in the player's scene, the NPC shares that spline, e.g. player at
        // 0.4, lead 50, length 500 gives 0.5. Otherwise it moves to the next scene at the
        // overshoot, e.g. lead 50, 30 left, next length 400 gives 0.05.
        if (PlayerCar.instance.getCurSceneLeftLen() >= playerDisZ)
        {
            if (PlayerCar.instance.getCurScene() != curScene)
            {
                updateScene(PlayerCar.instance.getCurScene());
            }
            passedTime = PlayerCar.instance.getPassedTime() + playerDisZ / curSplineLen;
        }
        else
        {
            if (null != PlayerCar.instance.getCurScene().nextScene && PlayerCar.instance.getCurScene().nextScene != curScene)
            {
                updateScene(PlayerCar.instance.getCurScene().nextScene);
            }
            passedTime = (playerDisZ - PlayerCar.instance.getCurSceneLeftLen()) / curSplineLen;
        }
        
        // Once the player's covered distance passes npcKeepDis, the NPC only falls back from then
        // on, so it can be caught.
        if (!realSlowDown && Game.distance + PlayerCar.curSplineDis > Game.npcKeepDis)
        {
            slowDown = true;
            realSlowDown = true;

            disUpState = false;
            disOffset = 0f;
        }
        
        move(fixedTime);
    }

    private void propNpcMove()
    {
        if (null == curScene)
        {
            updateScene(PlayerCar.instance.getCurScene());
        }

        // When the NPC is still early (below 0.3) in the scene behind the player's, it snaps onto
        // the player's scene at parameter 0.
        if (curScene == PlayerCar.instance.getCurScene().preScene && passedTime < 0.3f)
        {
            updateScene(PlayerCar.instance.getCurScene());
        }

        if (!curScene.gameObject.activeSelf)
        {
            updateScene(PlayerCar.instance.getCurScene());
        }

        float fixedTime = Time.fixedDeltaTime;

        // For example, 0.06 per second at a 0.02 s step adds 0.0012 per step.
        passedTime += moveSpeed * fixedTime;

        // Near the spline end the NPC moves to the next scene. If there is neither a next nor a
        // previous scene, it goes back to the player's scene; otherwise it stays clamped at the
        // end.
        if (passedTime > 0.997f)
        {
            if (null != curScene.nextScene)
            {
                updateScene(curScene.nextScene);
            }
            else if (null == curScene.preScene)
            {
                updateScene(PlayerCar.instance.getCurScene());
            }
        }

        move(fixedTime);
    }

    private void move(float fixedTime)
    {
        // Follows the spline's orientation with roll removed, so the car stays level across banked
        // curves.
        trans.rotation = curSpline.GetOrientationOnSpline(Game.WrapValue(passedTime, 0, 1, WrapMode.Clamp));
        Vector3 rot = trans.eulerAngles;
        rot.z = 0f;
        trans.eulerAngles = rot;
        Vector3 pos = curSpline.GetPositionOnSpline(Game.WrapValue(passedTime, 0, 1, WrapMode.Clamp));
        trans.position = pos;
        pos = carBody.localPosition;
        pos.x = Mathf.Lerp(pos.x, roadPosX, fixedTime * carMoveXSpeed);
        // A local y below -0.15 counts as fallen through the road, so the body is put back at 0.1
        // with no motion.
        if (pos.y < -0.15f)
        {
            pos.y = 0.1f;
            rigid.velocity = Global.VECTOR_ZERO;
            rigid.angularVelocity = Global.VECTOR_ZERO;
        }

        if (rocketState)
        {
            // While the rocket runs, the body climbs 10% of the way toward a height of 10 each
            // step.
            pos.y = Mathf.Lerp(pos.y, 10f, 0.1f);
        }

        carBody.localPosition = pos;
        carBody.localEulerAngles = Global.VECTOR_ZERO;
    }

    /// <summary>
    /// Switches the NPC to a scene's spline and resets passedTime to 0, so callers needing another
    /// position set it afterwards. A null scene is stored and nothing else changes.
    /// </summary>
    public void updateScene(Scene scene)
    {
        curScene = scene;

        if (null == scene)
        {
            return;
        }

        // A missile aimed at this car leaves its old scene before it is re-homed below.
        if (null != trackMissile && null != trackMissile.getCurScene())
        {
            trackMissile.getCurScene().removeItem(trackMissile, false, false);
        }

        Scene playerScene = PlayerCar.instance.getCurScene();

        // A scene that is neither the player's scene nor one of its two neighbours, when both
        // neighbours exist, is replaced by the player's scene.
        if (curScene != playerScene && curScene != playerScene.preScene && null != playerScene.preScene && curScene != playerScene.nextScene && null != playerScene.nextScene)
        {
            curScene = playerScene;
        }

        float oldSplineLen = curSplineLen;

        passedTime = 0f;

        curSpline = scene.spline;
        curSplineLen = curSpline.Length;

        speedStateSpeed = Global.CAR_SPEED_STATE_INVERSE_RATIO / curSplineLen;

        // Keeps world speed constant across splines: 0.06 on a 500-long spline becomes 0.03 on a
        // 1000-long one. While the car is slowed by an attack, moveSpeed is left for the attack to
        // restore.
        if (oldSplineLen > 0f)
        {
            initSpeed = initSpeed * oldSplineLen / curSplineLen;

            if (!beAttackedSpeedDown)
            {
                if (speedState)
                {
                    moveSpeed = initSpeed + speedStateSpeed;
                }
                else
                {
                    moveSpeed = initSpeed;
                }
            }
        }

        if (null != trackMissile)
        {
            trackMissile.updateScene(curScene);
            trackMissile.reset();
        }
    }

    /// <summary>
    /// Clamps to -1..1 and only sets the target X; move eases carBody toward it. For example, 3
    /// becomes lane 1 at +roadWidth.
    /// </summary>
    private void updateRoadIdx(int idx)
    {
        if (idx > 1)
        {
            idx = 1;
        }
        else if (idx < -1)
        {
            idx = -1;
        }

        roadIdx = idx;
        roadPosX = idx * roadWidth;
    }

    /// <summary>
    /// Reacts to an obstacle by changing lane or jumping. From the middle lane it picks a random
    /// side, flipping it if the obstacle's moving object is on that side or it is the lane just
    /// left. From a side lane it heads to the middle.
    /// </summary>
    public void findObstacle(Item item)
    {
        rigid.velocity = Global.VECTOR_ZERO;
        rigid.angularVelocity = Global.VECTOR_ZERO;

        int idx = roadIdx;
        if (roadIdx == 0)
        {
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                idx = 1;
            }
            else
            {
                idx = -1;
            }

            if ((null != item.movedObj && idx == item.roadIdx) || lastRoadIdx == idx)
            {
                idx = -idx;
            }
        }
        else
        {
            idx = 0;
        }

        // On a jumpable obstacle the car tries to jump and keeps its lane while airborne,
        // including when it was already mid-jump.
        if (item.canBeJump)
        {
            jump();
            if (jumpState)
            {
                idx = roadIdx;
            }
        }

        lastRoadIdx = roadIdx;

        updateRoadIdx(idx);
    }

    /// <summary>
    /// A time of 0 or below means a 1 s boost. The pickup adds 3 to disOffset, but only during
    /// slowDown.
    /// </summary>
    public void eatSpeed(bool eat, float time = -1f)
    {
        speedState = eat;
        if (eat)
        {
            if (time > 0f)
            {
                speedTime = time;
            }
            else
            {
                speedTime = 1f;
            }
            speedEffect.gameObject.SetActive(true);
            updateDisOffset(3f);
        }
        else
        {
            speedTime = -1f;
            speedEffect.gameObject.SetActive(false);
        }
    }

    private void updateState()
    {
        if (speedState)
        {
            if (!beAttackedSpeedDown && !beAttackedStop)
            {
                // Eases 5% toward the target each step, e.g. from 0.06 toward 0.10 gives 0.062.
                moveSpeed = Mathf.Lerp(moveSpeed, initSpeed + speedStateSpeed, 0.05f);
            }

            speedTime -= Time.fixedDeltaTime;
            if (speedTime < 0f)
            {
                eatSpeed(false);
            }
        }
        else
        {
            if (!beAttackedSpeedDown && !beAttackedStop)
            {
                moveSpeed = Mathf.Lerp(moveSpeed, initSpeed, 0.05f);
            }
        }

        if (springState)
        {
            // Pulls the car down by springDownForce of velocity each step, on top of gravity. The
            // spring ends after 0.5 s once the body is below 0.1 or the road is within 0.3.
            rigid.AddForce(new Vector3(0f, springDownForce, 0f), ForceMode.VelocityChange);

            Vector3 rot = carBody.localEulerAngles;
            rot.x = 0f;
            rot.z = 0f;
            carBody.localEulerAngles = rot;

            springTime += Time.fixedDeltaTime;
            if (springTime > 0.5f)
            {
                if (carBody.localPosition.y < 0.1f)
                {
                    eatSpring(false);
                    playAnim(PlayerCar.ManAnimState.Drive);
                }
                else if (isOnRoad(0.3f))
                {
                    eatSpring(false);
                    playAnim(PlayerCar.ManAnimState.Drive);
                }
            }
        }

        // Shares springTime with the normal spring but ends only when the road is detected.
        if (superSpringState)
        {
            rigid.AddForce(new Vector3(0f, superSpringDownForce, 0f), ForceMode.VelocityChange);

            Vector3 rot = carBody.localEulerAngles;
            rot.x = 0f;
            rot.z = 0f;
            carBody.localEulerAngles = rot;

            springTime += Time.fixedDeltaTime;
            if (springTime > 0.5f)
            {
                if (isOnRoad(0.3f))
                {
                    eatSuperSpring(false);
                }
            }
        }

        if (rocketState)
        {
            rocketTime -= Time.fixedDeltaTime;
            if (rocketTime < 0f)
            {
                useRocket(false);
            }
        }

        if (jumpState)
        {
            // Subtracts 0.7 of upward velocity each step on top of gravity against the 16 from
            // jump. After 0.5 s, landing clears all motion.
            rigid.AddForce(new Vector3(0f, -0.7f, 0f), ForceMode.VelocityChange);

            carBody.localEulerAngles = Global.VECTOR_ZERO;

            jumpTime += Time.fixedDeltaTime;
            if (jumpTime > 0.5f)
            {
                if (isOnRoad(0.3f))
                {
                    jumpTime = 0f;
                    jumpState = false;
                    rigid.velocity = Global.VECTOR_ZERO;
                    rigid.angularVelocity = Global.VECTOR_ZERO;
                }
            }            
        }

        if (shieldState)
        {
            shieldTime -= Time.fixedDeltaTime;
            if (shieldTime < 0f)
            {
                useShield(false);
            }
        }
    }

    /// <summary>
    /// Launches the body straight up: it zeroes motion, then applies upForce as an instant velocity
    /// change. Turning the spring off only clears its state.
    /// </summary>
    public void eatSpring(bool eat, float upForce = 30f, float downForce = -1f)
    {
        if (eat)
        {
            springState = true;
            springTime = 0f;
            springDownForce = downForce;

            Vector3 rot = carBody.localEulerAngles;
            rot.y = 0f;
            rot.z = 0f;
            carBody.localEulerAngles = rot;

            rigid.velocity = Global.VECTOR_ZERO;
            rigid.angularVelocity = Global.VECTOR_ZERO;
            rigid.AddForce(new Vector3(0f, upForce, 0f), ForceMode.VelocityChange);
        }
        else
        {
            springTime = -1f;
            springState = false;
        }
    }

    public void eatSuperSpring(bool eat, float upForce = 30f, float downForce = -1f)
    {
        if (eat)
        {
            // Clears the normal spring so only the super spring's downward pull runs.
            springState = false;
            superSpringState = true;
            springTime = 0f;
            superSpringDownForce = downForce;

            Vector3 rot = carBody.localEulerAngles;
            rot.y = 0f;
            rot.z = 0f;
            carBody.localEulerAngles = rot;

            rigid.velocity = Global.VECTOR_ZERO;
            rigid.angularVelocity = Global.VECTOR_ZERO;
            rigid.AddForce(new Vector3(0f, upForce, 0f), ForceMode.VelocityChange);
        }
        else
        {
            springTime = -1f;
            superSpringState = false;
        }
    }

    private void playAnim(PlayerCar.ManAnimState manState, PlayerCar.ManAnimState carState = PlayerCar.ManAnimState.None)
    {
        // The car plays the man's clip when carState is None and such a clip exists; otherwise it
        // tries carState's clip.
        string clipName = manState.ToString();
        if (carState == PlayerCar.ManAnimState.None && null != carAnim[clipName])
        {
            carAnim.Stop();
            carAnim.Play(clipName);
        }
        else if (null != carAnim[carState.ToString()])
        {
            carAnim.Stop();
            carAnim.Play(carState.ToString());
        }

        if (null != manAnim[clipName])
        {
            if (manState == PlayerCar.ManAnimState.Drive)
            {
                // About half the time the man plays another clip, Chijing or Huitou, instead of Drive.
                if (UnityEngine.Random.Range(1, 101) < (int)(0.5f * 100f))
                {
                    // Each test passes on 49 of the 100 values, so Drive stays about 51% of the
                    // time, with Chijing about 24% and Huitou about 25%.
                    if (UnityEngine.Random.Range(1, 101) < (int)(0.5f * 100f))
                    {
                        manState = PlayerCar.ManAnimState.Chijing;
                    }
                    else
                    {
                        manState = PlayerCar.ManAnimState.Huitou;
                    }
                }
            }

            manAnim.Stop();
            manAnim.Play(manState.ToString());
        }
    }

    /// <summary>
    /// Casts straight down from the DetectRoad child for dis units, hitting only the Road layer.
    /// </summary>
    private bool isOnRoad(float dis = 0.3f)
    {
        ray.origin = detectRoadObj.position;
        ray.direction = Global.VECTOR_DOWN;
        if (Physics.Raycast(ray, dis, roadLayerMask))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pickups add lead only in the slowDown phase; npcMove drains it back into playerDisZ.
    /// </summary>
    public void updateDisOffset(float offset)
    {
        if (slowDown)
        {
            disOffset += offset;
        }
    }

    /// <summary>
    /// On and off both reset the timer to 10 s. While active, the body is hidden, the rocket is
    /// shown, gravity is off and move lifts the car. Speed and both springs are cancelled either
    /// way.
    /// </summary>
    public void useRocket(bool use)
    {
        rocketTime = 10f;
        rocketState = use;
        innerCarBody.gameObject.SetActive(!use);
        rocketObj.SetActive(use);
        rigid.useGravity = !use;
        rigid.angularVelocity = Global.VECTOR_ZERO;
        rigid.velocity = Global.VECTOR_ZERO;
        carBody.localEulerAngles = Global.VECTOR_ZERO;

        eatSpeed(false);
        eatSpring(false);
        eatSuperSpring(false);

        if (use)
        {
            playAnim(PlayerCar.ManAnimState.Rocket);
        }
        else
        {
            playAnim(PlayerCar.ManAnimState.Drive);
        }
    }

    /// <summary>
    /// Starts the car from its stored lead, e.g. 0.2 on a 500-long spline gives 0.0004, with a 3 s
    /// boost unless useSpeed is false.
    /// </summary>
    public void readyGo(bool useSpeed = true)
    {
        enabled = true;
        if (null == curScene)
        {
            updateScene(PlayerCar.instance.getCurScene());
        }
        passedTime = playerDisZ / curSplineLen;
        speedStateSpeed = Global.CAR_SPEED_STATE_INVERSE_RATIO / curSplineLen;
        eatSpeed(useSpeed, 3f);
    }

    /// <summary>
    /// Returns false if a jump is already running or the road is not within 0.3; otherwise applies
    /// 16 upward velocity.
    /// </summary>
    private bool jump()
    {
        if (jumpState || !isOnRoad(0.3f))
        {
            return false;
        }

        jumpTime = 0f;
        jumpState = true;
        rigid.AddForce(new Vector3(0f, 16f, 0f), ForceMode.VelocityChange);

        return true;
    }

    /// <summary>
    /// Handles a pickup or a hit; it returns false only when a Hard NPC jumps a banana. Easy always
    /// draws a new prop. Others keep a banana that is about to drop, and otherwise fire their held
    /// prop before drawing.
    /// </summary>
    public bool eatProp(Item.ItemType type)
    {
        bool canUse = true;
        if (type == Item.ItemType.RandProp)
        {
            if (iq == NpcIQ.Easy)
            {
                curPropType = Game.instance.getRandPropType(rankIdx, false, NpcCarId);
            }
            else if (curPropType != Game.PropType.Banana || !bananaReadying)
            {
                if (curPropType != Game.PropType.None)
                {
                    useProp();
                }
            
                curPropType = Game.instance.getRandPropType(rankIdx, false, NpcCarId);
            }
        }
        else if (type == Item.ItemType.Banana)
        {
            Go.killAllTweensWithTarget(carBody);

            // Hard NPCs stop, try to jump the banana, and if they can't, raise a held shield,
            // which the hit below then consumes.
            if (iq == NpcIQ.Hard)
            {
                rigid.velocity = Global.VECTOR_ZERO;
                rigid.angularVelocity = Global.VECTOR_ZERO;
                if (jump())
                {
                    canUse = false;
                }
                else if (curPropType == Game.PropType.Shield)
                {
                    useProp();
                }
            }

            if (canUse)
            {
                // A shield absorbs the hit. Without one, the body spins 720 degrees over 0.7 s and
                // speed drops to 40% for 1 s.
                if (shieldState)
                {
                    useShield(false);
                }
                else
                {
                    carBody.localEulerAngles = Global.VECTOR_ZERO;
                    Vector3 rot = Global.VECTOR_ZERO;
                    rot.y = 720f;
                    Go.to(carBody, 0.7f, new GoTweenConfig().localEulerAngles(rot, false)).setOnCompleteHandler((c)=> {
                        carBody.localEulerAngles = Global.VECTOR_ZERO;
                    }); 

                    beAttackedSpeedDown = true;
                    eatSpeed(false);
                    moveSpeed = initSpeed * 0.4f;

                    DelayInvoke.delayDo(()=> {
                        beAttackedSpeedDown = false; 
                        checkUseProp();
                        checkRandChangeRoad();
                    }, 1f);
                }
            }
        }
        else if (type == Item.ItemType.Missile)
        {
            // A new hit discards the missile that was tracking this car, removed from its scene or
            // recycled if it has none.
            if (null != trackMissile)
            {
                if (null != trackMissile.getCurScene())
                {
                    trackMissile.getCurScene().removeItem(trackMissile, true, false);
                }
                else
                {
                    Game.instance.recycleItem(trackMissile);
                }

                trackMissile = null;
            }

            Go.killAllTweensWithTarget(carBody);

            if (iq == NpcIQ.Hard && curPropType == Game.PropType.Shield)
            {
                useProp();
            }

            aimArrowPos.gameObject.SetActive(false);
            Game.instance.showBombEf(carBody.position, 0.5f);
            // A shield absorbs the missile. Without one, the body rises to a local y of 2, flips
            // 360 degrees about x and stops for 1 s.
            if (shieldState)
            {
                useShield(false);
            }
            else
            {
                carBody.localEulerAngles = Global.VECTOR_ZERO;
                Vector3 raisedPos = carBody.localPosition;
                raisedPos.y = 2f; 
                Go.to(carBody, 0.7f, new GoTweenConfig().localPosition(raisedPos, false)).setOnCompleteHandler((c)=> {
                    carBody.localEulerAngles = Global.VECTOR_ZERO;
                });
                Vector3 rot = Global.VECTOR_ZERO;
                rot.x = 360f;
                Go.to(carBody, 1f, new GoTweenConfig().localEulerAngles(rot, false));

                beAttackedStop = true;

                eatSpeed(false);

                DelayInvoke.delayDo(()=> {
                    beAttackedStop = false; 
                    checkUseProp();
                    checkRandChangeRoad();
                }, 1f);
            }
        }

        // Every pickup or hit ends with a check on whether to fire the held prop now.
        checkUseProp();

        return canUse;
    }

    /// <summary>
    /// Fires the held prop and always clears it; None does nothing.
    /// </summary>
    public void useProp()
    {
        switch (curPropType)
        {
            case Game.PropType.Banana:
                bananaReadying = false;
                Item banana = Game.instance.getItem("Banana");
                banana.isDynamic = true;
                banana.updateScene(curScene);
                banana.reset();

                // The banana spawns 1.5 units behind the body's local position at height 0.3,
                // converted to world space through the car transform.
                Vector3 pos = carBody.localPosition;
                pos.z -= 1.5f;
                pos.y = 0.3f;
                banana.transform.position = trans.TransformPoint(pos);
                break;
            case Game.PropType.UFO:
                Game.instance.usePropToFirstEnemy(rankIdx, curPropType, null);
                break;
            case Game.PropType.Missile:
                Item missile = Game.instance.getItem("Missile");
                missile.transform.parent = missilePos;
                missile.transform.localPosition = Global.VECTOR_ZERO;
                missile.transform.localEulerAngles = Global.VECTOR_ZERO;
                missile.transform.localScale = Global.VECTOR_ONE;
                missile.isDynamic = true;
                Game.instance.usePropToFrontEnemy(rankIdx, curPropType, missile);
                // After 0.3 s the missile leaves missilePos. It goes to the next scene if the NPC
                // is past 70% of its spline and that scene is active, otherwise to the current
                // one, and aims at the car in front.
                DelayInvoke.delayDo(()=> {
                    if (null == missile)
                    {
                        return;
                    }

                    if (passedTime > 0.7f && null != curScene.nextScene && curScene.nextScene.gameObject.activeSelf)
                    {
                        missile.updateScene(curScene.nextScene);
                    }
                    else
                    {
                        missile.updateScene(curScene);
                    }
                    missile.reset();
                    missile.transform.parent = null;
                    missile.updateAimTarget(Game.instance.getFrontCarBody(rankIdx));
                }, 0.3f);
                break;
            case Game.PropType.Shield:
                useShield(true);
                break;
            case Game.PropType.Speed:
                eatSpeed(true, 2f);
                break;
        }
        curPropType = Game.PropType.None;
    }

    /// <summary>
    /// Unlike updateRoadIdx, this snaps carBody into the lane at once and zeroes its local y and z.
    /// </summary>
    public void setRoadIdx(int idx)
    {
        if (idx > 1)
        {
            idx = 1;
        }
        else if (idx < -1)
        {
            idx = -1;
        }

        Vector3 pos = Global.VECTOR_ZERO;
        pos.x = idx * roadWidth;
        carBody.localPosition = pos;

        updateRoadIdx(idx);
    }

    public Scene getCurScene()
    {
        return curScene;
    }

    public float getCurSplineLen()
    {
        return curSplineLen;
    }

    public Spline getCurSpline()
    {
        return curSpline;
    }

    public float getPassedTime()
    {
        return passedTime;
    }

    public int getRankIdx()
    {
        return rankIdx;
    }

    /// <summary>
    /// Prop use and lane dodging depend on rank, so both are checked again.
    /// </summary>
    public void updateRankIdx(int idx)
    {
        rankIdx = idx;
        checkUseProp();
        checkRandChangeRoad();
    }

    public int getCurRoadIdx()
    {
        return roadIdx;
    }

    /// <summary>
    /// Easy fires anything at once. Others fire speed only when not under attack, and fire UFO or
    /// missile only with a car ahead. They raise a shield at once.
    /// </summary>
    private void checkUseProp()
    {
        if (iq == NpcIQ.Easy)
        {
            useProp();
            return;
        }

        if (curPropType == Game.PropType.Speed)
        {
            if (!beAttackedStop && !beAttackedSpeedDown)
            {
                useProp();
            }
        }
        else if (curPropType == Game.PropType.Banana)
        {
            bananaReadying = false;
            // In the top two ranks, the NPC moves after 0.5 s to the lane chosen by
            // getBehindCarRoadIdx and drops the banana; otherwise it holds it.
            if (rankIdx < 3)
            {
                bananaReadying = true;
                DelayInvoke.delayDo(()=> {
                    updateRoadIdx(Game.instance.getBehindCarRoadIdx(roadIdx, rankIdx));
                    useProp();
                }, 0.5f);
            }
        }
        else if (curPropType == Game.PropType.UFO || curPropType == Game.PropType.Missile)
        {
            if (rankIdx > 1)
            {
                useProp();
            }
        }
        else if (curPropType == Game.PropType.Shield)
        {
            useProp();
        }
    }

    /// <summary>
    /// Called when another racer targets this car.
    /// </summary>
    public void enemyUseProp(Game.PropType type, Item missile)
    {
        checkRandChangeRoad();
        if (type == Game.PropType.Missile)
        {
            // The aim arrow is created once under aimArrowPos and hidden after 2.5 s. A held
            // shield is raised.
            trackMissile = missile;
            aimArrowPos.gameObject.SetActive(true);
            if (aimArrowPos.childCount < 1)
            {
                Transform aimArrowTrans = Game.instance.getTrans("AimArrow", "Props/");
                aimArrowTrans.gameObject.SetActive(true);
                aimArrowTrans.parent = aimArrowPos;
                aimArrowTrans.localPosition = Global.VECTOR_ZERO;
                aimArrowTrans.localScale = Global.VECTOR_ONE;
                aimArrowTrans.localEulerAngles = Global.VECTOR_ZERO;
            }

            if (curPropType == Game.PropType.Shield)
            {
                useProp();
            }

            DelayInvoke.delayDo(() => 
            {
                aimArrowPos.gameObject.SetActive(false);
            }, 2.5f);
        }
        else if (type == Game.PropType.UFO)
        {
            // A UFO cuts speed to 20% of initSpeed for 1 s, with the UFO model shown meanwhile.
            beAttackedSpeedDown = true;

            eatSpeed(false);
            moveSpeed = initSpeed * 0.2f;
            ufoPos.gameObject.SetActive(true);
            if (ufoPos.childCount < 1)
            {
                Transform ufoTrans = Game.instance.getTrans("UFO", "Props/");
                ufoTrans.gameObject.SetActive(true);
                ufoTrans.parent = ufoPos;
                ufoTrans.localPosition = Global.VECTOR_ZERO;
                ufoTrans.localScale = Global.VECTOR_ONE;
                ufoTrans.localEulerAngles = Global.VECTOR_ZERO;
            }

            DelayInvoke.delayDo(() => 
            {
                beAttackedSpeedDown = false;
                ufoPos.gameObject.SetActive(false);
                checkUseProp();
            }, 1f);
        }
    }

    /// <summary>
    /// Easy shields last 10 s and others 15 s; -1 marks off.
    /// </summary>
    private void useShield(bool use)
    {
        effectObjs.SetActive(true);
        shieldEf.gameObject.SetActive(use);

        shieldState = use;
        if (use)
        {
            if (iq == NpcIQ.Easy)
            {
                shieldTime = 10f;
            }
            else
            {
                shieldTime = 15f;
            }
        }
        else
        {
            shieldTime = -1f;
        }
    }

    /// <summary>
    /// Freezes all motion, then after time seconds frees only vertical movement. A time of 0 or
    /// below leaves it fully frozen.
    /// </summary>
    public void freezeRigid(float time = 0.5f)
    {
        if (null != rigid)
        {
            rigid.velocity = Global.VECTOR_ZERO;
            rigid.angularVelocity = Global.VECTOR_ZERO;
            rigid.constraints = RigidbodyConstraints.FreezeAll;
            if (time > 0f)
            {
                DelayInvoke.delayDo(() =>
                {
                    rigid.constraints = RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionY;
                }, time);
            }
        }
    }

    /// <summary>
    /// Needs a positive curSplineLen, so call it after a scene is set. For example, speed 0.06 on a
    /// 500-long spline gives 0.06 * 250 / 500 = 0.03.
    /// </summary>
    public void resetNpcIQ(int level, float speed)
    {
        if (level == 1)
        {
            iq = NpcIQ.Easy;
        }
        else if (level == 3)
        {
            iq = NpcIQ.Hard;
        }
        else
        {
            iq = NpcIQ.Normal;
        }

        initSpeed = speed * 250 / curSplineLen;
    }

    /// <summary>
    /// Moves out of the lane of the car in front, at most once per second.
    /// </summary>
    private void checkRandChangeRoad()
    {
        if (rankIdx > 1 && roadIdx == Game.instance.getFrontCarRoadIdx(roadIdx, rankIdx) && canRandChangeRoad)
        {
            canRandChangeRoad = false;
            randChangeRoad();
            DelayInvoke.delayDo(()=> {
                canRandChangeRoad = true;
            }, 1f);
        }
    }

    private void randChangeRoad()
    {
        if (roadIdx == 0)
        {
            // From the middle, values 0..4 out of 0..9 pick lane 1 and the rest lane -1; side
            // lanes return to the middle.
            updateRoadIdx(UnityEngine.Random.Range(0, 10) < 5 ? (roadIdx + 1) : (roadIdx - 1));
        }
        else
        {
            updateRoadIdx(0);
        }
    }
}
