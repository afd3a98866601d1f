// Stand-in for the Unity engine (UnityEngine): colliders, rigid bodies, layers, ray casts and cameras.
// Nothing is simulated: a Rigidbody keeps what is set on it; ray casts test the world bounds of active colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        // The world-space box around the collider's local box.
        public Bounds bounds
        {
            get
            {
                Vector3 c = LocalCenter, e = LocalSize * 0.5f;
                Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    b.Encapsulate(transform.TransformPoint(c + corner));
                }
                return b;
            }
        }

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        internal override Vector3 LocalCenter { get { return m_Center; } }
        internal override Vector3 LocalSize { get { return m_Size; } }
    }

    /// <summary>
    /// These have no radius, height, mesh or other shape settings, so their bounds and ray hits use
    /// the unit box around the object's origin, unlike Unity's.
    /// </summary>
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }
    public class WheelCollider : Collider { }
    public class TerrainCollider : Collider { }

    public enum ForceMode
    {
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionY = 4,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_FreezeRotation;
        [SerializeField] private RigidbodyConstraints m_Constraints;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool freezeRotation { get { return m_FreezeRotation; } set { m_FreezeRotation = value; } }
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }

        // A velocity change (the only mode the game uses); nothing moves the body.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!m_IsKinematic) velocity += force;
        }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is filled in; Unity's RaycastHit also gives the hit point, normal and
        /// distance.
        /// </summary>
        internal Collider m_Collider;

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
    }

    // The project's layers: Unity's built-ins and the game's "Road" at 8. An unknown name is layer -1.
    public struct LayerMask
    {
        private static readonly List<string> names = new List<string>(new string[] {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Road" });

        private int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m = new LayerMask();
            m.m_Mask = intVal;
            return m;
        }

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static class Physics
    {
        private const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

        // The nearest collider of an active object in the mask whose world bounds the ray enters.
        private static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject r in Engine.roots) Engine.Collect(r, all);
            foreach (GameObject go in all)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    float d;
                    // Hits are tested against the axis-aligned world bounds, not the collider's
                    // own shape as in Unity, so a ray can hit the empty corners of a rotated or
                    // round collider.
                    if (!c.bounds.IntersectRay(ray, out d) || d > best || (found && d == best)) continue;
                    best = d;
                    found = true;
                    hitInfo.m_Collider = c;
                }
            }
            return found;
        }
    }

    // A pinhole camera looking along its transform's forward axis.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed at Unity's default field of view and near plane; this camera has no settable
        /// fieldOfView or nearClipPlane.
        /// </summary>
        private const float FieldOfView = 60f;
        private const float NearClipPlane = 0.3f;

        private float aspect { get { return (float)Screen.width / Screen.height; } }

        // The enabled camera of an active object tagged "MainCamera", or else the first such camera.
        public static Camera main
        {
            get
            {
                List<GameObject> all = new List<GameObject>();
                foreach (GameObject r in Engine.roots) Engine.Collect(r, all);
                // Falling back to the first enabled camera differs from Unity, whose Camera.main
                // is null when no enabled camera is tagged MainCamera.
                Camera first = null;
                foreach (GameObject go in all)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled || !go.activeInHierarchy) continue;
                    if (go.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // Vertical field of view; the ray starts on the near plane.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float t = (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (2f * position.x / Screen.width - 1f) * t * aspect;
            float y = (2f * position.y / Screen.height - 1f) * t;
            Vector3 local = new Vector3(x, y, 1f);
            Vector3 dir = transform.rotation * local;
            return new Ray(transform.position + dir * NearClipPlane, dir);
        }
    }
}
