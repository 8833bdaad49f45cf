/*
 * Runs one parking level as an ordered list of end points, only the current one of which is
 * active. Awake instantiates the indicator and selects stage 0; Start calls Reset, which recolours
 * and hides every point and then re-activates the current one. Each frame while the car is within
 * updateDistance, Update tests the point's detector and the car's heading, colours the point, and
 * reports success through OnPointReached. SetPointReached advances to the next point and reports
 * the stage count after the last one.
 */
using UnityEngine;
using RALNEDEX;

public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Receives a stage index: the current stage from Update, or the total count from
    /// SetPointReached.
    /// </summary>
    public delegate void PointReachDelegate(int index);
    public Transform[] endPoints;
    public Transform startPoint;

    public Sprite levelPreviewImage;

    public Color[] availableCarColors = new Color[0];

    public Color activeEndPointColor = Color.green;
    public Color inactiveEndPointColor = Color.white;
    public Color unavailableEndPointColor = Color.white;

    [Header("Point indicators")]
    public Transform indicatorsContainer;
    public Object indicatorPrefab;
    public GameObject endPointIndicator;

    [Space]
    public float updateDistance = 10;

    [Space]
    public GameObject playerCar;
    public GameObject parkingHelpIndicator;
    public bool showTutorial;


    private BasicColorChanger endPointColorChanger;

    public int CurrentStageIndex
    {
        get;
        private set;
    }

    public CollidersDetector CurrentEndPointDetector
    {
        get;
        private set;
    }

    public float TimeSinceStart
    {
        get;
        private set;
    }

    public int TotalStages
    {
        get
        {
            // Zero when no end points are set, so Reset's loop then does nothing.
            return endPoints != null ? endPoints.Length : 0;
        }
    }

    public PointReachDelegate OnPointReached;

    private void Awake()
    {
        // Replaces the prefab reference with a scene instance, so that UpdateEndPoint can reparent
        // it onto each end point in turn.
        endPointIndicator = Object.Instantiate(endPointIndicator);
        CurrentStageIndex = 0;
        UpdateEndPoint();
    }
    // Use this for initialization
    void Start()
    {
        Reset();
    }

    public void ChangeCarColors()
    {
        if (availableCarColors.Length > 0)
        {
            CarColorChanger[] cars = FindObjectsOfType<CarColorChanger>();
            foreach (CarColorChanger car in cars)
            {
                // The integer Range excludes its maximum, so the index is always a valid colour.
                // Each car picks on its own, so two cars can share a colour.
                car.SetColor(availableCarColors[Random.Range(0, availableCarColors.Length)]);
            }
        }
    }

    public void SetPointReached(int index)
    {
        //Disable reached point
        CurrentEndPointDetector.gameObject.SetActive(false);

        CurrentStageIndex++;
        // With 3 end points, the first two calls move to stages 1 and 2. The third makes the index
        // 3, which is not below 3, so it fires OnPointReached(3) instead of activating a point.
        if (CurrentStageIndex < TotalStages)
        {
            UpdateEndPoint();
        }
        else
        {
            if (OnPointReached != null)
            {
                OnPointReached(CurrentStageIndex);
            }
        }
    }

    void Update()
    {
        if ((playerCar != null) && (CurrentEndPointDetector != null))
        {
            // Outside updateDistance the point keeps its last colour and nothing is reported.
            if ((Vector3.Distance(playerCar.transform.position, CurrentEndPointDetector.transform.position) < updateDistance))
            {
                // While the car stays parked correctly, OnPointReached fires on every frame, not
                // just once.
                bool isSuccess = CurrentEndPointDetector.IsCollided() && AreCarInSameDirectionWithPoint();
                if (isSuccess)
                {
                    if (parkingHelpIndicator && showTutorial) parkingHelpIndicator.SetActive(true);

                    SetEndPointColor(activeEndPointColor);
                    if (OnPointReached != null)
                    {
                        OnPointReached(CurrentStageIndex);
                    }
                    else
                    {
                        Debug.Log("Level success delegate is MISSING");
                    }
                }
                else
                {
                    if (parkingHelpIndicator && showTutorial) parkingHelpIndicator.SetActive(false);

                    SetEndPointColor(inactiveEndPointColor);
                }
            }
        }
    }

    private void SetEndPointColor(Color color)
    {
        if (endPointColorChanger != null)
        {
            endPointColorChanger.SetColor(color);
        }
    }

    private bool AreCarInSameDirectionWithPoint()
    {
        // Both axes are unit vectors, so a dot product above 0.7 means the car's forward is within
        // about 45.6 degrees of the point's right axis, not its forward axis.
        return Vector3.Dot(playerCar.transform.forward, CurrentEndPointDetector.transform.right) > 0.7f;
    }

    public void OnDestroyLevel()
    {
        if (parkingHelpIndicator && showTutorial) parkingHelpIndicator.SetActive(false);
    }
    public void Reset()
    {
        // Stores the real-time clock reading at reset, which ignores Time.timeScale, rather than
        // an elapsed time.
        TimeSinceStart = Time.realtimeSinceStartup;
        CurrentStageIndex = 0;
        for (int i = 0; i < TotalStages; i++)
        {
            Transform endPoint = endPoints[i];
            BasicColorChanger endPointColor = endPoint.GetComponent<BasicColorChanger>();
            CollidersDetector endPointDetector = endPoint.GetComponent<CollidersDetector>();

            if (endPointColor)
            {
                // With the stage reset to 0, point 0 gets the inactive colour and every later
                // point gets the unavailable colour.
                if (i > CurrentStageIndex)
                {
                    endPointColor.SetColor(unavailableEndPointColor);
                }
                else
                {
                    endPointColor.SetColor(inactiveEndPointColor);
                }
            }
            if (endPointDetector)
            {
                endPointDetector.Reset();
            }
            // Every point is hidden first; the UpdateEndPoint call that follows re-activates only
            // the current one.
            endPoint.gameObject.SetActive(false);
        }
        UpdateEndPoint();

        if (parkingHelpIndicator && showTutorial) parkingHelpIndicator.SetActive(false);
    }

    private void UpdateEndPoint()
    {
        // For an out-of-range index, the previous detector, colour changer and indicator parent
        // are left as they were.
        if ((CurrentStageIndex >= 0) && (CurrentStageIndex < endPoints.Length))
        {
            CurrentEndPointDetector = endPoints[CurrentStageIndex].GetComponent<CollidersDetector>();
            endPointColorChanger = endPoints[CurrentStageIndex].GetComponent<BasicColorChanger>();
            CurrentEndPointDetector.gameObject.SetActive(true);

            // worldPositionStays is false, so the indicator keeps its local offset relative to
            // each new end point.
            endPointIndicator.transform.SetParent(CurrentEndPointDetector.transform, false);
        }
    }
}
