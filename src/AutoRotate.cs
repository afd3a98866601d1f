/*
 * Rotates the object every frame by rotateAngle times a per-axis speed. When mouseEnabled is set,
 * a left-button drag that starts over the collider adds a fling to that speed. The fling then
 * decays by damping each frame back to the base speed captured in Awake. setColliderType keeps one
 * chosen collider type for that click test, removing the other listed types and creating the
 * chosen one on demand.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NorvaDex/Assist/AutoRotate")]
public class AutoRotate : MonoBehaviour
{
	private Transform m_trans;

    /// <summary>
    /// Per-frame multiplier for a speed beyond base; values above 1 are clamped to 1 before use.
    /// </summary>
    [HideInInspector]
	public float damping = 0.98f;

    /// <summary>
    /// Converts drag pixels per second of hold time into added rotation speed.
    /// </summary>
    [HideInInspector]
    public float mouseMomentum = 3f;

	/// <summary>
	/// Degrees per second per axis before speed scaling; an axis left at zero is neither rotated
	/// nor decayed.
	/// </summary>
	public Vector3 rotateAngle = Vector3.forward;

	public Vector3 rotateSpeed = Vector3.one;

	private bool mouseDown = false;
	
	private Vector3 mousePosition;
	
	private Vector3 mouseDownPosition;

	private float mouseDownTime;

    /// <summary>
    /// Base speed taken from rotateSpeed in Awake; if any component is negative, the whole vector
    /// becomes one.
    /// </summary>
    private Vector3 originRotateSpeed;

    [HideInInspector]

    public Collider coli;

    [HideInInspector]
    public CommonEnum.ColliderType colliderType;

    [HideInInspector]
    public bool mouseEnabled;

    public bool reverse;

    public Camera _camera;

    void Awake()
    {
        enabled = true;
        m_trans = transform;
        originRotateSpeed = rotateSpeed;
        // Falls back to the main camera when none is assigned; the ray for the click test comes
        // from this camera.
        _camera = _camera == null ? Camera.main : _camera;
        if (originRotateSpeed.x < 0 || originRotateSpeed.y < 0 || originRotateSpeed.z < 0)
        {
            originRotateSpeed = Vector3.one;
        }
    }
	
	void Update()
	{
		_AutoRotate();
	}
	
	private void _AutoRotate()
    {
        if (mouseEnabled)
        {
            mousePosition = Input.mousePosition;

            // The collider is resolved on the first mouse-enabled frame, reusing or adding one of
            // colliderType.
            if (coli == null)
            {
                setColliderType(colliderType);
            }
            // Release is checked before press, so a frame that ends a tracked drag never starts a
            // new one.
            if (mouseDown && Input.GetMouseButtonUp(0))
            {                            
                mouseDown = false;                                                                             
                // A 100 px drag to the left held for 0.5 s with momentum 3 gives distance.x = (100
                // * 3) / 0.5 = 600.
                Vector3 distance = (mouseDownPosition - mousePosition) * mouseMomentum / (Time.realtimeSinceStartup - mouseDownTime);
                // Each axis gets half the sum of the other two components; mouse z is zero, so
                // distance.x = 600 adds 300 to the y and z speeds.
                rotateSpeed.x = originRotateSpeed.x + (distance.y + distance.z) * 0.5f;
                rotateSpeed.y = originRotateSpeed.y + (distance.x + distance.z) * 0.5f;
                rotateSpeed.z = originRotateSpeed.z + (distance.x + distance.y) * 0.5f;
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // The press counts only if the ray hits the collider's world-space bounding box,
                // which can be larger than the collider's actual shape.
                if (coli.bounds.IntersectRay(_camera.ScreenPointToRay(mousePosition)))
                {
                    mouseDown = true;		
                    mouseDownPosition = mousePosition;
                    mouseDownTime = Time.realtimeSinceStartup;
                }
            }
        }

		Vector3 angle = (rotateAngle * Time.deltaTime);

        // Capping damping at 1 keeps a fling from growing, so decay always ends at base.
        damping = damping > 1 ? 1 : damping;

        if (angle.x != 0)
		{
            // A negative speed decays in magnitude, -500 becoming -490 with damping 0.98, until
            // its magnitude is at or below base; it then snaps to the positive base speed.
            if (rotateSpeed.x <= 0)
            {
                rotateSpeed.x = -rotateSpeed.x <= originRotateSpeed.x ? originRotateSpeed.x : rotateSpeed.x * damping;
            }
            else
            {
                // A positive speed above base is multiplied by damping, 301 becoming about 295 at
                // 0.98; at or below base it is reset to base.
                rotateSpeed.x = rotateSpeed.x <= originRotateSpeed.x ? originRotateSpeed.x : rotateSpeed.x * damping;
            }
            
            // reverse flips the direction only, leaving the decay of the stored speed unchanged.
            angle.x = angle.x * (reverse ? -rotateSpeed.x : rotateSpeed.x);

			
		}

        // Same decay and reverse rules as the x axis.
        if (angle.y != 0)
        {
            if (rotateSpeed.y <= 0)
            {
                rotateSpeed.y = -rotateSpeed.y <= originRotateSpeed.y ? originRotateSpeed.y : rotateSpeed.y * damping;
            }
            else
            {
                rotateSpeed.y = rotateSpeed.y <= originRotateSpeed.y ? originRotateSpeed.y : rotateSpeed.y * damping;
            }

            angle.y = angle.y * (reverse ? -rotateSpeed.y : rotateSpeed.y);
        }

        // Same decay and reverse rules as the x axis.
        if (angle.z != 0)
        {
            if (rotateSpeed.z <= 0)
            {
                rotateSpeed.z = -rotateSpeed.z <= originRotateSpeed.z ? originRotateSpeed.z : rotateSpeed.z * damping;
            }
            else
            {
                rotateSpeed.z = rotateSpeed.z <= originRotateSpeed.z ? originRotateSpeed.z : rotateSpeed.z * damping;
            }

            angle.z = angle.z * (reverse ? -rotateSpeed.z : rotateSpeed.z);
        }

        // Transform.Rotate defaults to the object's local space.
        m_trans.Rotate(angle);
	}

    /// <summary>
    /// Returns early only when the type is unchanged and a collider is already cached. Otherwise it
    /// removes the other listed collider types, then reuses an existing collider of the chosen type
    /// or adds one.
    /// </summary>
    public void setColliderType(CommonEnum.ColliderType value)
    {
        if (colliderType == value && coli != null)
        {
            return;
        }
        colliderType = value;
        switch (colliderType)
        {
            case CommonEnum.ColliderType.Box:
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<BoxCollider>();
                if (coli == null)
                {
                    coli = gameObject.AddComponent<BoxCollider>();
                }
                break;
            case CommonEnum.ColliderType.Sphere:
                removeColliders<BoxCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<SphereCollider>();
                if (coli == null)
                {
                    coli = gameObject.AddComponent<SphereCollider>();
                }
                break;
            case CommonEnum.ColliderType.Capsule:
                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<CapsuleCollider>();
                if (coli == null)
                {
                    coli = gameObject.AddComponent<CapsuleCollider>();
                }
                break;
            case CommonEnum.ColliderType.Mesh:
                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<WheelCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<MeshCollider>();
                if (coli == null)
                {
                    coli = gameObject.AddComponent<MeshCollider>();
                }
                break;
            case CommonEnum.ColliderType.Wheel:
                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<TerrainCollider>();
                coli = gameObject.GetComponent<WheelCollider>();
                if (coli == null)
                {
                    coli = gameObject.AddComponent<WheelCollider>();
                }
                break;
            case CommonEnum.ColliderType.Terrain:
                removeColliders<BoxCollider>();
                removeColliders<SphereCollider>();
                removeColliders<CapsuleCollider>();
                removeColliders<MeshCollider>();
                removeColliders<WheelCollider>();
                coli = gameObject.GetComponent<TerrainCollider>();
                if (coli == null)
                {
                    coli = gameObject.AddComponent<TerrainCollider>();
                }
                break;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so removed colliders still exist for the rest
    /// of this call.
    /// </summary>
    private void removeColliders<T>() where T : Component
	{
		T[] coliders = gameObject.GetComponents<T>();
		foreach (T existing in coliders) {
			if (existing != null)
			{
				Destroy(existing);
			}
		}
	}
}
