/*
 * Rotates this object, spinning it about Y until any key is pressed, after which a left-mouse drag
 * sets yaw and pitch. Rotation is either applied directly or eased toward the target when
 * useDamper is set. LateUpdate separately sets the main camera's z to minus a scroll-wheel
 * distance clamped between 2 and 10. The rigidbody and camera properties cache their GetComponent
 * lookups.
 */
using UnityEngine;

[AddComponentMenu("NorvaDex/Assist/RotateAndZoom")]
[ExecuteInEditMode]
public class RotateAndZoom : MonoBehaviour
{
    private float xSpeed = 25.0f;
    private float ySpeed = 12.0f;
    private float rSpeed = 30f;
    private float yMinLimit = -360;
    private float yMaxLimit = 360;

    private float minDis = 2f;
    private float maxDis = 10f;
    private float wheelSpeed = 10f;
    private bool autoRotating = true;


    public bool useDamper = false;
    private float damper = 4;

    private float initDis;

    private float x = 0.0f;
    private float y = 0.0f;
    private float distance = 0f;
    private Quaternion rotation;
    private Rigidbody _rigidbody;

    private Camera _camera;

    void Start()
    {
        // initDis is never assigned, so distance starts at 0 and the first LateUpdate clamps it to
        // 2.
        distance = initDis;
        rotation = Quaternion.Euler(y, x, 0);

        // Make the rigid body not change rotation
        if (rigidbody)
            rigidbody.freezeRotation = true;
    }

    void Update()
    {
        // Rotate camera along Y axis      
        if (autoRotating && Input.anyKey)
            autoRotating = false;

        if (autoRotating)
        {
            x -= Time.deltaTime * rSpeed;
            rotation = Quaternion.Euler(y, x, 0);
        }
        else
        {
            RaycastHit hit;
            // When the ray within 100 units hits a non-kinematic rigidbody, the whole update
            // returns early, so even damped easing pauses that frame.
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100);
            if (hit.rigidbody && !hit.rigidbody.isKinematic)
            {
                return;
            }

            if (Input.GetMouseButton(0))
            {
                float xDis = Input.GetAxis("Mouse X") * xSpeed;
                float yDis = Input.GetAxis("Mouse Y") * ySpeed;

                // Moves under 1 degree on both axes are ignored; with xSpeed 25, Mouse X must
                // exceed 0.04, with ySpeed 12, Mouse Y 1/12.
                if (Mathf.Abs(xDis) > 1.0f || Mathf.Abs(yDis) > 1.0f)
                {
                    x -= xDis;
                    y += yDis;
                    y = ClampAngle(y, yMinLimit, yMaxLimit);

                    rotation = Quaternion.Euler(y, x, 0);
                }
            }
        }

        if (useDamper)
        {
            // With damper 4 at 60 fps, each frame covers about 0.067 of the remaining angle.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * damper);
        }
        else
        {
            transform.rotation = rotation;
        }
    }

    // Zoom and control camera movementy
    void LateUpdate()
    {
        // One wheel notch of about 0.1 changes distance by 1 unit.
        distance -= Input.GetAxis("Mouse ScrollWheel") * wheelSpeed;
        distance = Mathf.Clamp(distance, minDis, maxDis);
        Vector3 camPosition = Camera.main.transform.position;
        if (useDamper)
        {
            camPosition.z = Mathf.Lerp(Camera.main.transform.position.z, -distance, Time.deltaTime * damper);
        }
        else
        {
            camPosition.z = -distance;
        }
        Camera.main.transform.position = camPosition;
    }

    /// <summary>
    /// Wraps once by 360 and then clamps, so 370 becomes 10; with the ±360 limits used here, the
    /// clamp only catches values beyond ±720.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }

        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Prefers a camera on this object over the main camera.
    /// </summary>
    private Camera FindCamera()
    {
        if (camera)
        {
            return camera;
        }
        else
        {
            return Camera.main;
        }
    }

    /// <summary>
    /// Hides the inherited member with a lazily cached GetComponent lookup that is retried while
    /// the result is null.
    /// </summary>
    public new Rigidbody rigidbody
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
    /// Hides the inherited member with a lazily cached GetComponent lookup that is retried while
    /// the result is null.
    /// </summary>
    public new Camera camera
    {
        get
        {

            if (_camera == null)
            {
                _camera = GetComponent<Camera>();
            }

            return _camera;
        }
    }
}
