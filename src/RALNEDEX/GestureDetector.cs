/*
 * Turns mouse-button input into gestures and exposes the last enabled detector through a static
 * Instance. A press records its start position, optionally only inside touchOverlay's screen
 * rectangle. While held, each frame reports either a two-finger pinch through onZoom or the
 * pointer's movement through onMove. Release reports onSwipe. Because prevTouchPosition is
 * refreshed on every held frame, both onMove and onSwipe receive the movement since the previous
 * frame, not since the press.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RALNEDEX
{
    public class GestureDetector : MonoBehaviour
    {
        public delegate void SwipeDelegate(Vector2 swipeVector);

        public delegate void MoveDelegate(Vector2 swipeVector);

        public delegate void ZoomDelegate(float zoomDelta);

        private static GestureDetector instance;

        public SwipeDelegate onSwipe;
        public MoveDelegate onMove;
        public ZoomDelegate onZoom;
                
        public Graphic touchOverlay;

        private Vector3 prevTouchPosition = new Vector3();
        private bool isPressed = false;

        private Canvas canvas;

        public static GestureDetector Instance
        {
            get
            {
                return instance;
            }
        }
        void Awake()
        {
            // Whichever detector woke or was enabled last becomes Instance, and disabling any
            // detector clears it.
            instance = this;

            canvas = GetComponent<Canvas>();
            if ((canvas == null) && (touchOverlay != null))
            {
                Debug.Log("GestureDetector have to be a child of Canvas for access to extended touch functionality.");
            }
        }

#region BUSINESS LOGIC

        void Update()
        {
            //Detect if touch area bounds
            if ((touchOverlay != null) && (canvas != null))
            {
                Vector3 coord = touchOverlay.gameObject.transform.position;
                Rect rect = touchOverlay.rectTransform.rect;
                Vector3 mousePosition = Input.mousePosition;

                // Treats the overlay's position as its top-left corner and scales its size by the
                // canvas scale factor. For example, a width of 200 at scale 1.5 covers 300 pixels.
                // Leaving this area drops the press without a swipe.
                if ((mousePosition.x < coord.x) || (mousePosition.x > coord.x + rect.width * canvas.scaleFactor) ||
                     (mousePosition.y > coord.y) || (mousePosition.y < coord.y - rect.height * canvas.scaleFactor))
                {
                    isPressed = false;
                    return;
                }
            }

            // Ignores a new press while one is active, so the first press's position is kept.
            if(Input.GetMouseButtonDown(0) && !isPressed)
            {
                isPressed = true;
                prevTouchPosition = Input.mousePosition;
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (onSwipe != null && isPressed)
                {
                    onSwipe(Input.mousePosition - prevTouchPosition);
                }
                isPressed = false;
            }
            if (isPressed == false)
            {
                return;
            }

            // Pinch takes priority over move. The value is positive when the fingers close:
            // touches that were 200 pixels apart and are now 150 apart give 50.
            if (Input.touchCount == 2 && onZoom != null)
            {
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);
                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
                

                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
                onZoom(deltaMagnitudeDiff);
            }
            else if (onMove != null)
            {
                onMove(Input.mousePosition - prevTouchPosition);
            }
            
            // Makes the next frame's delta relative to this frame.
            prevTouchPosition = Input.mousePosition;
        }
#endregion

        void OnEnable()
        {
            instance = this;
        }
        void OnDisable()
        {
            instance = null;
        }
    }
}
