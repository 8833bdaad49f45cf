/*
 * Moves one camera in a straight line from startPoint to endPoint at a fixed rotation. The object
 * hides itself in Awake until ActivateCamera places the camera and stores the two callbacks.
 * Update then reports the distance travelled each frame and advances the camera. Within
 * switchDistance of the end, it deactivates itself and calls the finish callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovingCameraController : MonoBehaviour
{
    public delegate void OnCameraInLastPosition(Camera camera);

    public delegate void OnCameraPositionChange(float currentDistance, float maxDistance);

    [Space]
    public Transform startPoint;
    public Transform endPoint;
    public Vector3 rotation;

    public float speed = 1.0f;
    [Space]
    public float switchDistance = 0.05f;

    [Space]
    public Camera Camera;

    private OnCameraInLastPosition onCameraInLastPositionDelegate;
    private OnCameraPositionChange onCameraPositionChangeDelegate;

    private float maxDistance;

    private void Awake()
    {
        // Kept inactive so Update cannot run before ActivateCamera has supplied the callbacks it
        // calls.
        gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start()
    {
        // Measured once, on first activation, so end points moved later are not reflected in
        // maxDistance.
        maxDistance = Vector3.Distance(startPoint.position, endPoint.position);
    }

    public void ActivateCamera(OnCameraInLastPosition onCameraInLastPositionDelegate, OnCameraPositionChange onCameraPositionChangeDelegate)
    {
        //Move cameras to their positions
        gameObject.SetActive(true);
        Camera.transform.position = startPoint.position;

        //Activate current camera
        this.onCameraInLastPositionDelegate = onCameraInLastPositionDelegate;
        this.onCameraPositionChangeDelegate = onCameraPositionChangeDelegate;
    }
    // Update is called once per frame
    void Update()
    {

        //Callback camera position
        onCameraPositionChangeDelegate(Vector3.Distance(startPoint.position, Camera.transform.position), maxDistance);

        //Activate next camera
        if (Vector3.Distance(Camera.transform.position, endPoint.position) < switchDistance &&
            (onCameraInLastPositionDelegate != null) &&
            (Camera != null))
        {
            // Deactivates before calling back, so a callback that re-activates this same
            // controller (as a one-camera loop does) leaves it active and back at its start.
            gameObject.SetActive(false);
            onCameraInLastPositionDelegate(Camera);
        }
        else
        {
            //Move camera to destination
            Camera.transform.position = Vector3.MoveTowards(Camera.transform.position, endPoint.position, Time.deltaTime * speed);
            Camera.transform.rotation = Quaternion.Euler(rotation);
        }
    }



}
