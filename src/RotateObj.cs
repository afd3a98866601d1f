/*
 * Spins the object every frame by rotateAngle scaled by a per-axis speed. When mouseEnabled is
 * set, a press on its collider starts a drag, and the drag sets a new speed. The speed then decays
 * through damping back to originRotateSpeed, the floor captured in Awake. setColliderType keeps
 * one collider kind on the object, and _AutoRotate calls it whenever coli is missing.
 */
using UnityEngine;
using NorvaDex.Interfaces;
using CommonEnum;

public class RotateObj : MonoBehaviour
{

    private Transform m_trans;

    /// <summary>
    /// The whole speed is multiplied by this each frame while it is above the floor, and it is
    /// clamped to at most 1. For example, speed 10 with floor 1 becomes 9.8, then 9.604, and so on,
    /// until it drops to 1 or below and snaps to 1.
    /// </summary>
    public float damping = 0.98f;

    /// <summary>
    /// 鼠标上下左右滑动之后，该物体的旋转速度惯量
    /// </summary>
    public float mouseMomentum = 3;

    /// <summary>
    /// 旋转角度
    /// </summary>
    public Vector3 rotateAngle = Vector3.one;

    /// <summary>
    /// 旋转速度
    /// </summary>
    public Vector3 rotateSpeed = Vector3.zero;

    /// <summary>
    /// 鼠标是否按下
    /// </summary>
    private bool mouseDown = false;

    /// <summary>
    /// 鼠标当前的坐标
    /// </summary>
    private Vector3 mousePosition;

    /// <summary>
    /// 鼠标按下时的坐标
    /// </summary>
    private Vector3 mouseDownPosition;

    /// <summary>
    /// The previous frame's cursor sample during a drag, used for the per-frame drag velocity.
    /// </summary>
    private Vector3 lastMousePosition;

    /// <summary>
    /// 鼠标按下时系统时间；
    /// </summary>
    private float lastMouseTime = 0;
    
    /// <summary>
    /// 鼠标按下时系统时间；
    /// </summary>
    private float mouseDownTime = 0;

    /// <summary>
    /// 记录下原始旋转速度
    /// </summary>
    private Vector3 originRotateSpeed;

    public Camera _camera;

    /// <summary>
    /// 碰撞体
    /// </summary>
    [HideInInspector]
    public Collider coli;

    /// <summary>
    /// 碰撞体类型
    /// </summary>
    public ColliderType colliderType = ColliderType.Box;

    public bool mouseEnabled = false;

    void Awake()
    {
        enabled = true;
        m_trans = transform;
        // Copied before any drag changes rotateSpeed; it is the floor that speeds decay back to.
        originRotateSpeed = rotateSpeed;
        // Falls back to Camera.main when no camera is assigned.
        _camera = _camera == null ? Camera.main : _camera;

        // 如果有错误参数，就取全局参数
        if (originRotateSpeed.x < 0 || originRotateSpeed.y < 0 || originRotateSpeed.z < 0)
            originRotateSpeed = Vector3.one;
    }

    void Update()
    {
        _AutoRotate();
    }
    private void _AutoRotate()
    {
        if (mouseEnabled)
        {
            // Release is checked first, then a continuing drag, then a new press; a press frame
            // therefore skips the drag branch.
            this.mousePosition = Input.mousePosition;
            // 每帧都要检查碰撞体是否脱离
            if (coli == null)
            {
                // This runs before the press branch, because that branch reads coli.bounds.
                setColliderType(colliderType);
            }
			if (mouseDown && Input.GetMouseButtonUp(0))
			{
				mouseDown = false;
				// On release the speed comes from the whole drag: displacement since the press
				// times mouseMomentum, divided by the seconds held. A 100-pixel move with momentum
				// 3 over 0.5 s gives force 600.
				Vector3 force = (mouseDownPosition - mousePosition) * mouseMomentum / (Time.realtimeSinceStartup - mouseDownTime);
				// Each axis mixes the other two axes' force and halves it, so horizontal cursor
				// motion drives the y speed. In the example above, rotateSpeed.y becomes origin.y
				// + 300.
				rotateSpeed.x = (originRotateSpeed.x + (force.y + force.z) * 0.5f);
				rotateSpeed.y = (originRotateSpeed.y + (force.x + force.z) * 0.5f);
				rotateSpeed.z = (originRotateSpeed.z + (force.x + force.y) * 0.5f);
			}
			else if (mouseDown && !Input.GetMouseButtonDown(0))
			{

				// While the button is held, the speed follows this frame's motion divided by the
				// time since the last sample; the sample is then advanced.
				Vector3 force = (lastMousePosition - mousePosition) * mouseMomentum / (Time.realtimeSinceStartup - lastMouseTime);
				rotateSpeed.x = (originRotateSpeed.x + (force.y + force.z) * 0.5f);
				rotateSpeed.y = (originRotateSpeed.y + (force.x + force.z) * 0.5f);
				rotateSpeed.z = (originRotateSpeed.z + (force.x + force.y) * 0.5f);
				lastMousePosition = mousePosition;
				lastMouseTime = Time.realtimeSinceStartup;
			}
			else if (Input.GetMouseButtonDown(0))
			{
				// A press counts only if the camera ray through the cursor hits the collider's
				// world-space bounding box, not its exact shape.
				if (coli.bounds.IntersectRay(_camera.ScreenPointToRay(mousePosition)))
				{
					mouseDown = true;
					mouseDownPosition = mousePosition;
					mouseDownTime = Time.realtimeSinceStartup;
					lastMousePosition = mousePosition;
					lastMouseTime = Time.realtimeSinceStartup;
				}
			}
        }
        // An axis with zero rotateAngle is neither rotated nor damped.
        Vector3 newAng = rotateAngle * Time.deltaTime;
        damping = damping > 1f ? 1f : damping;
        if (newAng.x != 0)
        {
            if (rotateSpeed.x <= 0)
            {
                // A negative speed whose size is at or below the floor resets to the positive
                // floor; otherwise it decays by damping while it keeps its sign.
                rotateSpeed.x = -rotateSpeed.x <= originRotateSpeed.x ? originRotateSpeed.x : rotateSpeed.x * damping;
            }
            else
            {
                rotateSpeed.x = rotateSpeed.x <= originRotateSpeed.x ? originRotateSpeed.x : rotateSpeed.x * damping;
            }
            // The x step uses the negated speed and the y step uses the speed as it is; newAng.z
            // stays rotateAngle.z times deltaTime.
            newAng.x = newAng.x * -rotateSpeed.x;
        }

        if (newAng.y != 0)
        {
            if (rotateSpeed.y <= 0)
            {
                rotateSpeed.y = -rotateSpeed.y <= originRotateSpeed.y ? originRotateSpeed.y : rotateSpeed.y * damping;
            }
            else
            {
                rotateSpeed.y = rotateSpeed.y <= originRotateSpeed.y ? originRotateSpeed.y : rotateSpeed.y * damping;
            }
            newAng.y = newAng.y * rotateSpeed.y;
        }

        // The rotation is around the object's local axes.
        m_trans.Rotate(newAng, Space.Self);
    }

    /// <summary>
    /// 设置碰撞体类型
    /// </summary>
    /// <param name="value"></param>
    public void setColliderType(ColliderType value)
    {
        // If the type is the same and a collider exists, nothing happens; if coli is null, the
        // collider is rebuilt even when the type is the same.
        if (colliderType == value && coli != null)
            return;

        colliderType = value;

        switch (colliderType)
        {
            // 方形
            case ColliderType.Box:
                // Each case removes the other five collider kinds, then reuses an existing
                // collider of the chosen kind or adds one.
                this.removeColliders<SphereCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<WheelCollider>();
                this.removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<BoxCollider>();
                if (coli == null)
                    coli = gameObject.AddComponent<BoxCollider>();
                break;

            // 球形
            case ColliderType.Sphere:
                this.removeColliders<BoxCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<WheelCollider>();
                this.removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<SphereCollider>();
                if (coli == null)
                    coli = gameObject.AddComponent<SphereCollider>();
                break;

            // 胶囊
            case ColliderType.Capsule:
                this.removeColliders<BoxCollider>();
                this.removeColliders<SphereCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<WheelCollider>();
                this.removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<CapsuleCollider>();
                if (coli == null)
                    coli = gameObject.AddComponent<CapsuleCollider>();
                break;

            // 模型
            case ColliderType.Mesh:
                this.removeColliders<BoxCollider>();
                this.removeColliders<SphereCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<WheelCollider>();
                this.removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<MeshCollider>();
                if (coli == null)
                    coli = gameObject.AddComponent<MeshCollider>();
                break;

            // 车轮
            case ColliderType.Wheel:
                this.removeColliders<BoxCollider>();
                this.removeColliders<SphereCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<WheelCollider>();
                if (coli == null)
                    coli = gameObject.AddComponent<WheelCollider>();
                break;

            // 地形
            case ColliderType.Terrain:
                this.removeColliders<BoxCollider>();
                this.removeColliders<SphereCollider>();
                this.removeColliders<CapsuleCollider>();
                this.removeColliders<MeshCollider>();
                this.removeColliders<WheelCollider>();
                coli = gameObject.GetComponent<TerrainCollider>();
                if (coli == null)
                    coli = gameObject.AddComponent<TerrainCollider>();
                break;
        }
    }

    /// <summary>
    /// 移除碰撞体组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    private void removeColliders<T>() where T : Component
    {
        // Destroy takes effect at the end of the frame, so the removed colliders still exist until
        // then.
        T[] colls = gameObject.GetComponents<T>();
        foreach (T componet in colls)
        {
            if (componet != null)
                Destroy(componet);
        }
    }
}
