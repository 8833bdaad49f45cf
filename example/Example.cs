// Plays Unity's part: builds each scene's objects in code as its scene file would, registers the
// prefabs (blank placeholders for the art) and the scenes, and drives the frame loop through one
// short round, calling the controllers' public methods as the Inspector's UI wiring would.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RALNEDEX;

public static class Example
{
    /// <summary>
    /// Garage creates one spawn point per name, so its length sets the spawn point count. Each name
    /// is also registered as the prefab path "Cars/&lt;name&gt;".
    /// </summary>
    public static readonly string[] CarNames = { "Sedan", "Pickup", "Coupe", "Van", "Jeep" };
    /// <summary>
    /// This must run before the first scene load, because scene loads and Resources lookups find
    /// these registrations by name and path.
    /// </summary>
    public static void Register()
    {
        foreach (string name in CarNames)
        {
            // "Cars/Sedan" matches OGResources.Cars.Load("Sedan"), which joins the folder and name
            // with a slash.
            Host.Resource("Cars/" + name, Car(name));
        }
        // LevelLoader takes its location from OGResources.Locations.GetAll(), indexed by the level
        // saved under "level".
        Host.Resource("Locations/Location1", Location(1));
        Host.Resource("Locations/Location2", Location(2));
        Host.Scene("MainMenu", MainMenu);
        Host.Scene("Garage", Garage);
        // The Level scene holds only a LevelLoader, whose Start builds the location and the
        // player's car.
        Host.Scene("Level", () => Add<LevelLoader>("LevelLoader"));
        Host.Scene("MultiPlayerMap", () => { });
        // This object is made outside any scene. Its Awake marks it DontDestroyOnLoad, so it
        // survives scene loads.
        Add<AdsManager>("AdsManager");
    }

    /// <summary>
    /// With no parent the object stays at the root. Passing false to SetParent keeps its local
    /// values as set.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        return gameObject.AddComponent<T>();
    }

    public static T Find<T>() where T : Object
    {
        // Only the first object found is returned. If none exists, indexing the empty array
        // throws.
        return Object.FindObjectsOfType<T>()[0];
    }

    private static Transform Point(string name, Vector3 position, Transform parent = null, float yaw = 0)
    {
        Transform point = new GameObject(name).transform;
        point.SetParent(parent, false);
        point.localPosition = position;
        // The point is turned only around the vertical axis. Its position and turn are relative to
        // the parent, or to the world when there is none.
        point.localRotation = Quaternion.Euler(0, yaw, 0);
        return point;
    }

    /// <summary>Leaves the car as driving would: on the point, facing its way (its right axis).</summary>
    public static void Park(GameObject car, Transform point, float turn = 90)
    {
        car.transform.position = point.position;
        // The turn is added to the point's yaw. For example, the second end point has yaw 90, so
        // with the default turn the car ends at yaw 180.
        car.transform.rotation = point.rotation * Quaternion.Euler(0, turn, 0);
    }

    /// <summary>A press, a move and a release, a frame each.</summary>
    public static void Drag(Vector3 from, Vector3 to)
    {
        // Each pointer state is held for one frame, so per-frame input polling sees the press, the
        // move and the release apart.
        Host.Pointer(from, down: true);
        Host.Frames(1);
        Host.Pointer(to);
        Host.Frames(1);
        Host.Pointer(to, up: true);
        Host.Frames(1);
    }

    public static GameObject Car(string name)
    {
        GameObject car = Add<Rigidbody>(name).gameObject;
        // The car's box is 4 units long along its forward axis and 2 wide. EndPoint's triggers are
        // sized with this box in mind.
        car.AddComponent<Collider>().size = new Vector3(2, 1.5f, 4);
        car.AddComponent<CarAerodynamics>();
        // The saloon is an empty child that SetSaloonVisible switches on or off.
        car.AddComponent<VehicleVisuals>().saloon = Point("Saloon", Vector3.zero, car.transform).gameObject;
        return car;
    }

    public static GameObject Location(int number)
    {
        LevelController level = Add<LevelController>("Location" + number);
        level.levelPreviewImage = new Sprite { name = "Preview" + number };
        level.endPointIndicator = Host.Asset(new GameObject("EndPointIndicator"));
        level.availableCarColors = new[] { new Color(1, 0, 0), new Color(0, 0, 1) };
        level.startPoint = Point("StartPoint", Vector3.zero, level.transform);
        // This order is the stage order: Main parks on endPoints[i] for stage i.
        level.endPoints = new[] { EndPoint(level, new Vector3(0, 0, 20), 0), EndPoint(level, new Vector3(15, 0, 40), 90) };
        // The Renderer gives the parked car something for its colour changer to paint.
        CarColorChanger parkedCar = Add<CarColorChanger>("ParkedCar", level.transform);
        parkedCar.transform.localPosition = new Vector3(-20, 0, 20);
        parkedCar.gameObject.AddComponent<Renderer>();
        parkedCar.gameObject.AddComponent<Collider>();
        return level.gameObject;
    }

    private static Transform EndPoint(LevelController level, Vector3 position, float yaw)
    {
        Transform point = Point("EndPoint", position, level.transform, yaw);
        Collider trigger = point.gameObject.AddComponent<Collider>();
        trigger.isTrigger = true;
        // A car parked with Park's quarter turn lies with its 4-unit length along the 5-unit side
        // and its 2-unit width along the 3-unit side. So it fits inside the box.
        trigger.size = new Vector3(5, 2, 3);
        point.gameObject.AddComponent<CollidersDetector>();
        point.gameObject.AddComponent<BasicColorChanger>();
        point.gameObject.AddComponent<Renderer>();
        return point;
    }

    public static void MainMenu()
    {
        Add<InitScript>("Init");
        MainMenuController menu = Add<MainMenuController>("MainMenu");
        menu.defaultCar = OGResources.Cars.Load("Sedan");
        menu.spawnPoint = Point("SpawnPoint", new Vector3(0, 0, 5));
        menu.menuGraphic = new GameObject("MenuGraphic");
        menu.popupPanel = new GameObject("Popup");
        MainMenuController.Options options = menu.optionsController;
        options.optionsGraphic = new GameObject("Options");
        options.qualityDropDown = Add<Dropdown>("Quality", options.optionsGraphic.transform);
        options.controlTypeRadioGroup = Add<RadioGroup>("ControlType", options.optionsGraphic.transform);
        // The items follow PlayerInfo.ControlType's order, so index 1 stands for SteeringWheel.
        options.controlTypeRadioGroup.items = new Graphic[] { Add<Image>("Buttons"), Add<Image>("SteeringWheel") };

        CollapsingMenuController collapsing = Add<CollapsingMenuController>("MenuButtons", menu.menuGraphic.transform);
        collapsing.buttonsPanel = new GameObject("List");
        var tutorial = new MainMenuController.Tutorial
        {
            guiPanel = new GameObject("Tutorial"),
            activeColor = Color.green,
            defaultColor = Color.white,
            menuController = collapsing,
            disablableButtons = new[] { Add<Button>("PlayButton", menu.menuGraphic.transform) }
        };
        tutorial.fadeGraphic = Add<CanvasGroup>("Fade", tutorial.guiPanel.transform);
        tutorial.images = new[] { Add<RawImage>("Hand").gameObject };
        // The panel starts hidden; Main prints whether it is shown after the first frames.
        tutorial.guiPanel.SetActive(false);
        menu.tutorials = new[] { tutorial };

        MainMenuCameraController flythrough = Add<MainMenuCameraController>("MenuCameras");
        flythrough.animationConfig = new MainMenuCameraController.AnimationConfig();
        flythrough.fadeSprite = Add<Image>("Fade");
        // Each flight moves 4 units along x. Flights are spaced 10 apart, so flight 1 runs from
        // (10, 2, -8) to (14, 2, -8).
        flythrough.movingCameras = new[] { Flight(0), Flight(1) };
    }

    private static MovingCameraController Flight(int index)
    {
        MovingCameraController flight = Add<MovingCameraController>("Flight" + index);
        flight.Camera = Add<Camera>("Camera", flight.transform);
        flight.startPoint = Point("Start", new Vector3(index * 10, 2, -8));
        flight.endPoint = Point("End", new Vector3(index * 10 + 4, 2, -8));
        return flight;
    }

    public static void Garage()
    {
        Canvas canvas = Add<Canvas>("Canvas");
        Image touchOverlay = Add<Image>("TouchOverlay", canvas.transform);
        touchOverlay.transform.position = new Vector3(0, 600, 0);
        // Main's drag points (400, 300) and (460, 300) lie within this 800 by 600 area.
        touchOverlay.rectTransform.rect = new Rect(0, 0, 800, 600);
        canvas.gameObject.AddComponent<GestureDetector>().touchOverlay = touchOverlay;

        GarageController garage = Add<GarageController>("Garage");
        OrbitCamera orbit = garage.gameObject.AddComponent<OrbitCamera>();
        // The garage and the orbit share one camera, which the chained assignment sets on both.
        garage.mainCamera = orbit.orbitCamera = Add<Camera>("MainCamera");
        garage.spawnPoints = new Transform[CarNames.Length];
        for (int i = 0; i < garage.spawnPoints.Length; i++)
        {
            // The points sit 8 units apart on x: 0, 8, 16, 24, 32.
            garage.spawnPoints[i] = Point("SpawnPoint" + i, new Vector3(i * 8, 0, 0));
        }
        garage.selectButton = new GameObject("SelectButton");
        garage.unavailableCarOverlay = new GameObject("LockOverlay");
        garage.unavailableText = Add<Text>("LockText", garage.unavailableCarOverlay.transform);
        garage.rotateHelpImage = new GameObject("RotateHelp");

        GarageController.SelectLevel levels = garage.selectLevelConfig;
        levels.mainPanel = new GameObject("MainPanel");
        levels.selectLevelPanel = new GameObject("SelectLevelPanel");
        levels.scrollViewContent = new GameObject("Content");
        // The level buttons cloned into this content are what LevelButtons reads back.
        levels.scrollViewContent.transform.SetParent(levels.selectLevelPanel.transform);
        levels.availableLevelButton = LevelButton("AvailableLevel");
        levels.unavailableLevelButton = LevelButton("UnavailableLevel");
    }

    private static GameObject LevelButton(string name)
    {
        Button button = Add<Button>(name);
        button.gameObject.AddComponent<Image>();
        Add<Text>("Number", button.transform);
        // The Number text is the button's first child, which LevelButtons reads with GetChild(0).
        // A clone of this button starts with no click listeners.
        return Host.Asset(button.gameObject);
    }

    /// <summary>
    /// For example, a child named "AvailableLevel(Clone)" whose Number reads "1" adds
    /// "1:AvailableLevel". With no children the result is an empty string.
    /// </summary>
    public static string LevelButtons()
    {
        Transform content = Find<GarageController>().selectLevelConfig.scrollViewContent.transform;
        string shown = "";
        for (int i = 0; i < content.childCount; i++)
        {
            shown += $" {content.GetChild(i).GetChild(0).GetComponent<Text>().text}:{content.GetChild(i).name.Replace("(Clone)", "")}";
        }
        return shown.Trim();
    }

    private static void Show(string step, object what)
    {
        System.Console.WriteLine($"[{Host.ActiveScene}] {step}: {what}");
    }

    public static void Main()
    {
        Register();
        // A load happens at the end of a frame, so frames must run before the new scene's objects
        // can be found.
        SceneManager.LoadScene("MainMenu");
        Host.Frames(8);
        MainMenuController menu = Find<MainMenuController>();
        VehicleVisuals car = Find<VehicleVisuals>();
        Show("car", $"{car.name} at {car.transform.position}, saloon shown {car.saloon.activeSelf}, saved {PlayerInfo.CurrentCarName}");
        Show("tutorial shown", menu.tutorials[0].guiPanel.activeSelf);
        menu.HideTutorial(0);
        menu.OnOptionsButtonPressed();
        Show("options open", menu.optionsController.optionsGraphic.activeSelf);
        menu.OnQualitySettingsChanged(2);
        menu.OnControlTypeChanged(1);
        menu.OnExitOptionsPressed();
        Show("options closed", $"quality {PlayerInfo.QualityLevel}, control {PlayerInfo.SelectedControlType}, open {menu.optionsController.optionsGraphic.activeSelf}");

        menu.OnPlayButtonPressed();
        Host.Frames(2);
        GarageController garage = Find<GarageController>();
        garage.Next();
        Show("next car", $"{garage.cars[1].name}: {garage.unavailableText.text}, select shown {garage.selectButton.activeSelf}");
        garage.Previous();
        // The drag moves 60 pixels right. If the detector passes that move on unscaled,
        // OrbitCamera's yaw rises by 60 × 0.3 = 18.
        Drag(new Vector3(400, 300, 0), new Vector3(460, 300, 0));
        Show("previous car and a drag", $"{garage.cars[0].name}, select shown {garage.selectButton.activeSelf}, camera yaw {garage.orbitCameraController.yaw}");
        garage.Select();
        Show("select", $"saved {PlayerInfo.CurrentCarName}, levels {LevelButtons()}");

        // This clicks the first button in the content, which opens the Level scene.
        garage.selectLevelConfig.scrollViewContent.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Host.Frames(2);
        LevelController level = Find<LevelController>();
        for (int i = 0; i < level.TotalStages; i++)
        {
            Show("stage " + (level.CurrentStageIndex + 1), $"{level.playerCar.name} parks on end point {i + 1}");
            Park(level.playerCar, level.endPoints[i]);
            // One frame lets the trigger on the end point register the parked car before the next
            // stage. After the last stage, LevelLoader saves the level reached and loads the
            // garage.
            Host.Frames(1);
        }
        // For the first location, levelIndex is 0, so LevelReached becomes at least 1.
        Show("level complete", $"level reached {PlayerInfo.LevelReached}");
        // These frames let the garage load before its level buttons are read again.
        Host.Frames(2);
        Show("levels", LevelButtons());

        Find<GarageController>().OnMenuButtonClick();
        Host.Frames(2);
        Find<MainMenuController>().OnExitButtonPressed();
        // Application.Quit only sets this flag, which is printed here.
        Show("exit", $"quit requested {Host.QuitRequested}");
    }
}
