/*
 * Loops the menu backdrop through the moving cameras in order. Each activation fades the overlay
 * out, the overlay fades back in once as the camera nears the end of its path, and the finish
 * callback moves to the next camera and wraps around.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEDEX;
using DG.Tweening;

public class MainMenuCameraController : MonoBehaviour
{
    [System.Serializable]
    public class AnimationConfig
    {
        public float startFadeOnPathDistance = 1.0f;
        public float fadeAnimationDurationSeconds = 1.0f;
    }

    public AnimationConfig animationConfig;
    public Image fadeSprite;

    public Camera mainCamera;
    public MovingCameraController[] movingCameras;

    private int currentIndex;

    bool fadeStarted = false;

    // Use this for initialization
    void Start()
    {
        if ((movingCameras != null) && (movingCameras.Length > 0))
        {
            // A zero-length fade makes the overlay fully opaque at once, so the first camera is
            // revealed by ActivateCamera's fade-out.
            fadeSprite.DOFade(1, 0);
            ActivateCamera();
        }
    }

    private void OnCameraMovingFinished(Camera camera)
    {
        // Wraps around; with 3 cameras, index 2 goes back to 0.
        currentIndex = (currentIndex + 1) % movingCameras.Length;
        if ((currentIndex >= 0) && (currentIndex < movingCameras.Length))
        {
            ActivateCamera();
        }
    }

    private void OnCameraPositionChange(float currentDistance, float maxDistance)
    {
        //Check if we should show fade texture
        if (((currentDistance > (maxDistance - animationConfig.startFadeOnPathDistance))) && (!fadeStarted))
        {
            fadeStarted = true;
            fadeSprite.DOFade(1, animationConfig.fadeAnimationDurationSeconds);
        }
    }
    private void ActivateCamera()
    {
        fadeSprite.DOFade(0, animationConfig.fadeAnimationDurationSeconds);
        fadeStarted = false;

        movingCameras[currentIndex].ActivateCamera(OnCameraMovingFinished, OnCameraPositionChange);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
