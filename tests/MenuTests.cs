/*
 * GameTest is the base of all three test classes: it registers the example scenes once, and its
 * constructor resets the scene and the stored profile before each test. MenuTests then drives the
 * main menu: profile version handling, the car on display, the tutorial, the options, the menu
 * buttons and the camera flythrough. Host builds a requested scene only at the end of a frame, so
 * the tests call Host.Frames after any button that loads one.
 */
using System.Linq;
using RALNEDEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    /// <summary>
    /// A static constructor runs before the first test instance is created, so the scene builders
    /// are registered before any Load.
    /// </summary>
    static GameTest()
    {
        Example.Register();
    }

    // Each test starts from an empty scene and a profile of the current version.
    protected GameTest()
    {
        Load("MultiPlayerMap");
        PlayerPrefs.DeleteAll();
        // Version 1 marks the profile as current, so the menu keeps it on start-up, as the first
        // test checks.
        PlayerPrefs.SetInt("PlayerInfoVersion", 1);
        PlayerInfo.IsAdmin = false;
        PlayerInfo.CurrentCarName = "Sedan";
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // The requested scene is built at the end of the first frame, and the second frame is the
        // first in which its scripts wake and start.
        Host.Frames(2);
    }
}

public class MenuTests : GameTest
{
    [Fact]
    public void StartUpDropsOlderProfileOnlyAndKeepsAdminOff()
    {
        // A current profile is expected to keep its level on load while admin is switched off. A
        // profile marked version 0 is expected to be reset and stamped with version 1.
        PlayerInfo.LevelReached = 5;
        PlayerInfo.IsAdmin = true;
        Load("MainMenu");
        Assert.Equal(5, PlayerInfo.LevelReached);
        Assert.False(PlayerInfo.IsAdmin);

        PlayerPrefs.SetInt("PlayerInfoVersion", 0);
        Load("MainMenu");
        Assert.Equal(0, PlayerInfo.LevelReached);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerInfoVersion"));
    }

    [Fact]
    public void MenuShowsSavedCarDisplayOnlyOrFallsBackToDefault()
    {
        PlayerInfo.CurrentCarName = "Coupe";
        Load("MainMenu");
        VehicleVisuals car = Example.Find<VehicleVisuals>();
        // The menu car is expected to be a display copy with no Rigidbody, no Collider,
        // CarAerodynamics off and the saloon hidden.
        Assert.Equal(("Coupe(Clone)", new Vector3(0, 0, 5)), (car.name, car.transform.position));
        Assert.Null(car.GetComponent<Rigidbody>());
        Assert.Null(car.GetComponent<Collider>());
        Assert.False(car.GetComponent<CarAerodynamics>().enabled);
        Assert.False(car.saloon.activeSelf);

        // An unknown saved name is expected to fall back to Sedan and to be saved back.
        PlayerInfo.CurrentCarName = "Unknown";
        Load("MainMenu");
        Assert.Equal("Sedan(Clone)", Example.Find<VehicleVisuals>().name);
        Assert.Equal("Sedan", PlayerInfo.CurrentCarName);
    }

    [Fact]
    public void TutorialShowsOnceAfterDelayAndLocksTheMenuWhileShown()
    {
        Load("MainMenu");
        MainMenuController.Tutorial tutorial = Example.Find<MainMenuController>().tutorials[0];
        Assert.False(tutorial.guiPanel.activeSelf);
        // Five frames (0.5 s) after loading, the first tutorial is expected to show with its
        // buttons and the menu controller disabled, while Toggle still opens the buttons panel.
        Host.Frames(5);
        Assert.True(tutorial.guiPanel.activeSelf);
        Assert.False(tutorial.disablableButtons[0].enabled || tutorial.menuController.enabled);
        tutorial.menuController.Toggle();
        Assert.True(tutorial.menuController.buttonsPanel.activeSelf);

        Example.Find<MainMenuController>().HideTutorial(0);
        Assert.False(tutorial.guiPanel.activeSelf);
        Assert.True(tutorial.disablableButtons[0].enabled && tutorial.menuController.enabled);

        // On the next load, ten frames are expected to pass without the tutorial showing again.
        Load("MainMenu");
        Host.Frames(10);
        Assert.False(Example.Find<MainMenuController>().tutorials[0].guiPanel.activeSelf);
    }

    [Fact]
    public void OptionsShowSavedValuesAndSaveChanges()
    {
        PlayerInfo.QualityLevel = 3;
        PlayerInfo.SelectedControlType = PlayerInfo.ControlType.SteeringWheel;
        Load("MainMenu");
        MainMenuController menu = Example.Find<MainMenuController>();
        RadioGroup radio = menu.optionsController.controlTypeRadioGroup;
        Assert.Equal(3, menu.optionsController.qualityDropDown.value);
        // The saved SteeringWheel is expected to mark the second radio item as selected.
        Assert.Equal(new[] { radio.defaultColor, radio.selectedColor }, radio.items.Select(item => item.color));

        menu.OnOptionsButtonPressed();
        Assert.True(menu.optionsController.optionsGraphic.activeSelf);
        Assert.False(menu.menuGraphic.activeSelf);
        menu.OnQualitySettingsChanged(1);
        menu.OnControlTypeChanged(0);
        // A quality change is expected to be saved and applied to QualitySettings at once.
        Assert.Equal((1, 1), (PlayerInfo.QualityLevel, QualitySettings.GetQualityLevel()));
        Assert.Equal(PlayerInfo.ControlType.Buttons, PlayerInfo.SelectedControlType);
        menu.OnExitOptionsPressed();
        Assert.False(menu.optionsController.optionsGraphic.activeSelf);
        Assert.True(menu.menuGraphic.activeSelf);
    }

    [Fact]
    public void MenuButtonsRouteAndReturningShowsAnAd()
    {
        Load("MainMenu");
        MainMenuController menu = Example.Find<MainMenuController>();
        menu.OnMoreGamesButtonPressed();
        Assert.Equal("more games page", AdsManager.Instance.LastShown);
        // Quit is only recorded in Host.QuitRequested, so the test can go on after it.
        menu.OnExitButtonPressed();
        Assert.True(Host.QuitRequested);
        menu.OnMultiplayerButtonPressed();
        Host.Frames(1);
        Assert.Equal("MultiPlayerMap", Host.ActiveScene);

        // Coming back to the menu is expected to show an ad.
        Load("MainMenu");
        Assert.Equal("ad at MainMenu", AdsManager.Instance.LastShown);
        Example.Find<MainMenuController>().OnPlayButtonPressed();
        Host.Frames(1);
        Assert.Equal("Garage", Host.ActiveScene);
    }

    [Fact]
    public void FlythroughFadesNearEachPathEndAndLoops()
    {
        Load("MainMenu");
        MainMenuCameraController flythrough = Example.Find<MainMenuCameraController>();
        GameObject first = flythrough.movingCameras[0].gameObject, second = flythrough.movingCameras[1].gameObject;
        // The checks fall at 15, 38, 53 and 93 frames after loading: the first path running
        // without fade, fading near its end, the second path after the switch, and then the first
        // path again.
        Host.Frames(15);
        Assert.True(first.activeSelf && !second.activeSelf);
        Assert.Equal(0, flythrough.fadeSprite.color.a);
        Assert.Equal(1.6f, flythrough.movingCameras[0].Camera.transform.position.x, 3);

        Host.Frames(23);
        Assert.True(first.activeSelf);
        Assert.True(flythrough.fadeSprite.color.a > 0.5f);

        Host.Frames(15);
        Assert.True(!first.activeSelf && second.activeSelf);
        Assert.Equal(0, flythrough.fadeSprite.color.a);

        Host.Frames(40);
        Assert.True(first.activeSelf && !second.activeSelf);
    }
}
