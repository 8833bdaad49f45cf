/*
 * Places the camera each frame on a sphere around orbitTarget, using yaw, pitch and distance.
 * GestureDetector drags change yaw and pitch, and pinches change the distance.
 * MoveCameraToStartPosition puts those three back to their Awake values and glides the camera
 * there. Input only arrives when a GestureDetector instance exists by the time Start runs.
 */
using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// Orbits the camera around orbitTarget: a drag turns it, a pinch zooms within limits.
    /// </summary>
    public class OrbitCamera : MonoBehaviour
    {
        public delegate void CameraMoveDelegate(Vector2 swipeVector);

        public Camera orbitCamera;
        public Transform orbitTarget;

        public float yaw = 0;
        public float pitch = 20;
        public float distance = 6;

        [Space]
        public float rotateSpeed = 0.3f;
        public float zoomSpeed = 0.02f;
        public float minDistance = 3;
        public float maxDistance = 10;

        /// <summary>
        /// Raised after each drag that changed the angles; it is not raised while the component is
        /// disabled.
        /// </summary>
        public event CameraMoveDelegate OnCameraMoveEvent;

        /// <summary>
        /// These are captured in Awake, which is the pose MoveCameraToStartPosition returns to.
        /// </summary>
        private float startYaw, startPitch, startDistance;
        private Vector3 moveFrom;
        /// <summary>
        /// While moveTime is below moveDuration the camera glides; a duration of 0 means it snaps.
        /// </summary>
        private float moveDuration, moveTime;

        void Awake()
        {
            startYaw = yaw;
            startPitch = pitch;
            startDistance = distance;
        }

        void Start()
        {
            // Without a detector at this point, drags and pinches never reach this camera.
            if (GestureDetector.Instance)
            {
                GestureDetector.Instance.onMove += OnMove;
                GestureDetector.Instance.onZoom += OnZoom;
            }
        }

        private void OnMove(Vector2 swipeVector)
        {
            if (!enabled)
            {
                return;
            }
            yaw += swipeVector.x * rotateSpeed;
            // Pitch stays between 0 and 80 degrees. For example, an upward swipe of 100 from pitch
            // 20 gives 20 - 30 = -10, which is clamped to 0.
            pitch = Mathf.Clamp(pitch - swipeVector.y * rotateSpeed, 0, 80);
            // A drag cancels any glide in progress, so the camera follows the finger at once.
            moveDuration = 0;
            if (OnCameraMoveEvent != null)
            {
                OnCameraMoveEvent(swipeVector);
            }
        }

        private void OnZoom(float zoomDelta)
        {
            if (enabled)
            {
                // For example, a zoom delta of 50 from distance 6 gives 6 + 50 × 0.02 = 7. The
                // result is kept within minDistance to maxDistance.
                distance = Mathf.Clamp(distance + zoomDelta * zoomSpeed, minDistance, maxDistance);
            }
        }

        /// <summary>
        /// Brings yaw, pitch and distance back to their start values, moving the camera there over
        /// that many seconds.
        /// </summary>
        public void MoveCameraToStartPosition(float seconds)
        {
            yaw = startYaw;
            pitch = startPitch;
            distance = startDistance;
            moveFrom = orbitCamera.transform.position;
            moveDuration = seconds;
            moveTime = 0;
        }

        void Update()
        {
            if (orbitTarget == null)
            {
                return;
            }
            Quaternion rotation = Quaternion.Euler(pitch, yaw, 0);
            // The camera sits distance units behind the target along the rotated back axis. For
            // example, at pitch 20, yaw 0 and distance 6, the offset is about (0, 2.05, -5.64).
            Vector3 position = orbitTarget.position + rotation * new Vector3(0, 0, -distance);
            if (moveTime < moveDuration)
            {
                moveTime += Time.deltaTime;
                // This blends from the fixed start of the glide toward the current orbit position,
                // which may move during the glide. The fraction moveTime / moveDuration reaches 1
                // when the glide ends.
                position = Vector3.Lerp(moveFrom, position, moveTime / moveDuration);
            }
            orbitCamera.transform.position = position;
            orbitCamera.transform.rotation = rotation;
        }
    }
}
