/*
 * Runs the garage screen, which puts one instance of each car prefab on its own spawn point and
 * moves an orbit camera between them. Next and Previous change the current index.
 * ReplaceCurrentCar then shows or hides the select button and the lock overlay based on
 * PlayerInfo.LevelReached, and retargets the camera. Select saves the chosen car and opens the
 * level-select panel, which LoadLevels fills in Start with one button per location prefab.
 * Choosing a level stores its index in SceneTransaction under "level" and loads the Level scene.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEDEX;
using System.Collections;
public class GarageController : MonoBehaviour
{
    [System.Serializable]
    public class SelectLevel
    {
        public GameObject mainPanel;
        public GameObject selectLevelPanel;

        [Space]
        public MonoBehaviour backgroundEffect;

        [Space]
        public GameObject scrollViewContent;
        public Object availableLevelButton;
        public Object unavailableLevelButton;

        public bool enabled;

        /// <summary>
        /// Switches between the two panels. The main panel is always set to the opposite of the
        /// select panel, and the background effect follows the select panel.
        /// </summary>
        public void SetEnabled(bool value)
        {
            if (mainPanel != null)
            {
                mainPanel.SetActive(!value);
            }
            if (selectLevelPanel != null)
            {
                selectLevelPanel.SetActive(value);
            }
            if (backgroundEffect != null)
            {
                backgroundEffect.enabled = value;
            }
        }
    }
    public GameObject unavailableCarOverlay;
    public Text unavailableText;

    [Space]
    public Camera mainCamera;

    public GameObject selectButton;

    [Space]
    public OrbitCamera orbitCameraController;
    public GameObject[] cars = new GameObject[0];
    public Transform[] spawnPoints = new Transform[0];

    [Space]
    public float switchCarDurationSeconds = 1.0f;

    public float rotateHelpDisplayDelay = 2;
    public GameObject rotateHelpImage;

    [Space]
    public SelectLevel selectLevelConfig = new SelectLevel();

    private GameObject currentCar;
    private int currentCarIndex;

    private GameObject[] cachedCars;
    // Use this for initialization
    void Start()
    {
        // Any OrbitCamera assigned in the inspector is replaced by the one on this same
        // GameObject.
        orbitCameraController = GetComponent<OrbitCamera>();

        // A null or empty inspector list falls back to every car that OGResources provides.
        if (cars == null || cars.Length == 0)
        {
            cars = OGResources.Cars.GetAll();
        }

        // Sized to match cars so that car index, cached instance and spawn point share one index;
        // LoadCars writes into it, so this must come first.
        cachedCars = new GameObject[cars.Length];
        LoadCars();
        LoadLevels();

        selectLevelConfig.SetEnabled(false);

        orbitCameraController.enabled = true;
        // Any camera movement counts as having seen the rotate hint, so the hint is hidden and not
        // offered again.
        orbitCameraController.OnCameraMoveEvent += OrbitCameraController_OnCameraMove;
        if (rotateHelpImage)
        {
            rotateHelpImage.SetActive(false);
        }
        // The coroutine is started by its name string, so renaming ShowHelpImage would silently
        // stop the hint.
        StartCoroutine("ShowHelpImage");
    }

    private void OrbitCameraController_OnCameraMove(Vector2 swipeVector)
    {
        PlayerInfo.GarageTutorialViewed = true;
        if (rotateHelpImage)
        {
            rotateHelpImage.SetActive(false);
        }
    }

    private void LoadCars()
    {
        // Stays 0 when no spawned prefab matches the saved name; if several prefabs share a name,
        // the last match wins.
        currentCarIndex = 0;
        string currentCarName = PlayerInfo.CurrentCarName;
        for (int i = 0; i < cars.Length; i++)
        {
            GameObject carPrefab = cars[i];
            // Cars beyond the spawn points get no instance and can't match the saved name.
            if (i < spawnPoints.Length)
            {
                Transform spawnPoint = spawnPoints[i];

                GameObject newCar = Instantiate(carPrefab,
                                            spawnPoint.position,
                                            spawnPoint.rotation);
                Utils.ClearGameObject(newCar);

                if (newCar.GetComponent<VehicleVisuals>())
                {
                    newCar.GetComponent<VehicleVisuals>().SetSaloonVisible(false);
                }
                cachedCars[i] = newCar;

                if (carPrefab.name.Equals(currentCarName))
                {
                    currentCarIndex = i;
                }
            }
        }
        // Shows the matched car, or car 0 by default, through the same path Next and Previous use.
        ReplaceCurrentCar(currentCarIndex);
    }

    void Update()
    {
    }
    public void Next()
    {
        // Limited by both arrays, so the index never reaches a car with no instance. For example,
        // with 5 cars and 3 spawn points, Next stops at index 2.
        if (currentCarIndex + 1 < cars.Length && currentCarIndex + 1 < spawnPoints.Length)
        {
            currentCarIndex++;
        }
        else
        { return; }

        ReplaceCurrentCar(currentCarIndex);
    }

    public void Previous()
    {
        // Stops at the first car and does not wrap around.
        if (currentCarIndex > 0)
        {
            currentCarIndex--;
        }
        else
        { return; }

        ReplaceCurrentCar(currentCarIndex);
    }
    public void Select()
    {
        // Does nothing until a car has been shown. It disables the orbit camera so that dragging
        // on the level panel does not rotate the view.
        if (currentCar != null)
        {
            PlayerInfo.CurrentCarName = cars[currentCarIndex].name;
            PlayerInfo.CurrentCarIndex = currentCarIndex;
            print("GARAGE CONTROLLER REMOVE FALSE. OPEN FIRST LEVEL IF NO LEVELS REACHED");
            selectLevelConfig.SetEnabled(true);
            orbitCameraController.enabled = false;
        }
    }
    private void ReplaceCurrentCar(int carIndex)
    {
        // Unlock rules: car 0 is always selectable, cars 1 to 3 need LevelReached of at least 10,
        // 20 or 30, and higher indexes are selectable only by admins. For example, with
        // LevelReached 15, car 1 is selectable and car 2 shows "Complete 20 level to unlock". Case
        // 0 leaves unavailableText unchanged, but its overlay is hidden anyway.
        switch (carIndex)
        {
            case 0:
                {
                    selectButton.SetActive(true);
                    unavailableCarOverlay.SetActive(false);
                    break;
                }
            case 1:
                {
                    selectButton.SetActive(PlayerInfo.LevelReached >= 10 || PlayerInfo.IsAdmin);
                    unavailableCarOverlay.SetActive(PlayerInfo.LevelReached < 10 && !PlayerInfo.IsAdmin);
                    unavailableText.text = "Complete 10 level to unlock";
                    break;
                }
            case 2:
                {
                    selectButton.SetActive(PlayerInfo.LevelReached >= 20 || PlayerInfo.IsAdmin);
                    unavailableCarOverlay.SetActive(PlayerInfo.LevelReached < 20 && !PlayerInfo.IsAdmin);
                    unavailableText.text = "Complete 20 level to unlock";
                    break;
                }
            case 3:
                {
                    selectButton.SetActive(PlayerInfo.LevelReached >= 30 || PlayerInfo.IsAdmin);
                    unavailableCarOverlay.SetActive(PlayerInfo.LevelReached < 30 && !PlayerInfo.IsAdmin);
                    unavailableText.text = "Complete 30 level to unlock";
                    break;
                }
            default:
                selectButton.SetActive(PlayerInfo.IsAdmin);
                unavailableCarOverlay.SetActive(!PlayerInfo.IsAdmin);
                unavailableText.text = "Locked";
                break;
        }

        // Only the reference changes; every cached car stays in the scene, and the switch is made
        // by moving the camera.
        currentCar = cachedCars[carIndex];

        Transform newStartPoint = spawnPoints[carIndex];

        if (orbitCameraController != null)
        {
            orbitCameraController.orbitTarget = newStartPoint;
            // The camera animates to the new target over switchCarDurationSeconds.
            orbitCameraController.MoveCameraToStartPosition(switchCarDurationSeconds);
        }
    }
    public void OnMenuButtonClick()
    {
        SceneLoader.LoadScene(Scenes.MainMenu, true, true);
    }
    public void OnBackButtonPressed()
    {
        // Undoes Select: the main panel comes back and camera control is enabled again.
        selectLevelConfig.SetEnabled(false);
        orbitCameraController.enabled = true;
    }
    public void OnLevelSelected(int index)
    {
        SceneTransaction.Instance.Put("level", index);
        SceneLoader.LoadScene(Scenes.Level, true, true);
    }

    public void LoadLevels()
    {
        int levelReached = PlayerInfo.LevelReached;
        GameObject[] locations = OGResources.Locations.GetAll();
        for (int i = 0; i < locations.Length; i++)
        {
            // A per-iteration copy, because a lambda that captured the for variable i would see
            // its final value in every button.
            int levelIndex = i;
            GameObject optionLevel;

            // Level i is open when i is at most LevelReached. For example, LevelReached 2 opens
            // levels 0 to 2, labelled 1 to 3. Admins get every level.
            bool isAvailable = i <= levelReached || PlayerInfo.IsAdmin;
            if (isAvailable)
            {
                optionLevel = (GameObject)Instantiate(selectLevelConfig.availableLevelButton);
            }
            else
            {
                optionLevel = (GameObject)Instantiate(selectLevelConfig.unavailableLevelButton);
            }

            // worldPositionStays is false, so the scroll content's layout positions the button
            // instead of keeping the prefab's world placement.
            optionLevel.transform.SetParent(selectLevelConfig.scrollViewContent.transform, false);
            Button levelButton = optionLevel.GetComponent<Button>();

            LevelController levelController = locations[i].GetComponent<LevelController>();
            if (levelController != null)
            {
                Image image = optionLevel.GetComponent<Image>();
                image.sprite = levelController.levelPreviewImage;
            }
            // Only the first child that carries a Text gets the 1-based level number.
            for (int k = 0; k < levelButton.transform.childCount; k++)
            {
                Text number = levelButton.transform.GetChild(k).GetComponent<Text>();
                if (number)
                {
                    number.text = (levelIndex + 1).ToString();
                    break;
                }
            }

            // Locked buttons get no listener, so clicking them does nothing.
            if (isAvailable)
            {
                levelButton.onClick.AddListener(() => OnLevelSelected(levelIndex));
            }
        }
    }
    public IEnumerator ShowHelpImage()
    {
        yield return new WaitForSeconds(rotateHelpDisplayDelay);

        // The hint appears only if no camera move has marked it viewed during the delay, and it is
        // marked viewed as soon as it is shown.
        if (rotateHelpImage && !PlayerInfo.GarageTutorialViewed)
        {
            PlayerInfo.GarageTutorialViewed = true;
            rotateHelpImage.SetActive(true);
        }
    }
}
