using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Right-drag orbits around origin, middle or Ctrl+left drag pans, and the wheel zooms toward the
/// cursor. Shift+O resets the view.
/// </summary>
public class MouseOrbitInfiniteRotateZoom : MonoBehaviour
{
    public Transform origin;
    public float xSpeed = 12.0f;
    public float ySpeed = 12.0f;
    public float scrollSpeed = 10f;
    public float zoomMin = 1f;
    public float zoomMax = 20f;

    public float distance;
    public Vector3 position;

    public bool isActivated = false;

    private Vector3 lastPosistion;

    private float x = 0.0f;
    private float y = 0.0f;

    //the camera start position is being set
    private Vector3 startPosition;
    private Quaternion startRotation;

    // Use this for initialization
    void Start()
    {
        // The pose is captured once; ResetCameraPosition returns to it.
        startPosition = transform.position;
        startRotation = transform.rotation;

        //x and y are set to the start rotation of the camera
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

    }

    //Method added for the camera reset button
    private void ResetCameraPosition()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;
    }

    //Method added for the restart button, to restart the scene.
    public void RestartProgram()
    {
        // Reloading by name discards every object created at runtime, including loads. The static
        // lists would keep them, so they are emptied first.
        ExportLists.Clear();
        BeamDrawer.selectedNodes.Clear();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void Update()
    {
        //The camera's position can now be reset with a keyboard shortcut.
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.O))
        {
            // GetKey is used, so the reset repeats every frame while both keys are held.
            ResetCameraPosition();
        }

        //Middle mouse click and left control + left click now can drag the camera in the screen
        if (Input.GetMouseButtonDown(2) || (Input.GetKey(KeyCode.LeftControl) && Input.GetMouseButtonDown(0)))
        {
            // The anchor is set on the press frame, so the first drag moves by the delta since the
            // press.
            lastPosistion = Input.mousePosition;

        }
        if (Input.GetMouseButton(2) || (Input.GetKey(KeyCode.LeftControl) && Input.GetMouseButton(0)))
        {
            var newPosistion = Input.mousePosition - lastPosistion;
            // The pixel delta is negated and scaled by 0.1 in camera-local axes, so the scene
            // follows the cursor.
            transform.Translate(-newPosistion.x * 0.1f, -newPosistion.y * 0.1f, 0);
            lastPosistion = Input.mousePosition;
        }
        if (Input.GetMouseButtonDown(1))
        {
            isActivated = true;

        }
        if (Input.GetMouseButtonUp(1))
        {
            isActivated = false;
        }

        //When we click the right mousebutton it rotates the position of camera around the mouse point on the origin object.
        if (origin && isActivated)
        {

            x += Input.GetAxis("Mouse X") * xSpeed;
            y -= Input.GetAxis("Mouse Y") * ySpeed;

            // Yaw around the camera's own up axis, then pitch around its right axis, both pivoting
            // on origin.
            transform.RotateAround(origin.position, transform.up, x);
            transform.RotateAround(origin.position, transform.right, y);

            // Zeroed so later frames rotate by that frame's mouse delta alone.
            x = 0f;
            y = 0f;
        }
        //When we use the scroll wheel it zooms towards the mouse point.
        else if (Input.GetAxis("Mouse ScrollWheel") != 0f)
        {
            // Only reached when not orbiting.
            RaycastHit hit;
            Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            Vector3 zoomPoint;

            // If we hit a point, lets pick that as the zoompoint. Otherwise the camera position
            // will be the point we zoom towards
            if (Physics.Raycast(ray, out hit))
            {
                zoomPoint = hit.point;
            }
            else
            {
                // With no hit, the direction below is the zero vector and the camera stays put.
                zoomPoint = transform.position;
            }

            var hitDist = Vector3.Distance(zoomPoint, transform.position);
            var directionVector = Vector3.Normalize(zoomPoint - transform.position);
            if (Input.GetAxis("Mouse ScrollWheel") > 0f)
            {
                // Moves one unit per frame regardless of the scroll amount.
                transform.position += directionVector;
            }
            else
            {
                transform.position -= directionVector;
            }
        }
    }

    /// <summary>
    /// Clamps dist into [min, max], e.g. ZoomLimit(25, 1, 20) = 20. If min exceeds max, max wins
    /// because it is checked last.
    /// </summary>
    public static float ZoomLimit(float dist, float min, float max)
    {
        if (dist < min)
        {
            dist = min;
        }
        if (dist > max)
        {
            dist = max;
        }
        return dist;
    }
}
