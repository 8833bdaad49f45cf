/*
 * Drives the garage scene through its controller and checks the car line-up, the bounded stepping
 * and selection, the unlock levels, the level picker, the camera gestures and the help image. All
 * tests but one load the scene through LoadGarage, which goes through GameTest.Load and so starts
 * from the profile the GameTest constructor sets. Input comes from Example.Drag, Host.Pointer and
 * Host.touches. Time passes only through Host.Frames, at 0.1 s per frame unless told otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using RALNEDEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    private static GarageController LoadGarage()
    {
        Load("Garage");
        return Example.Find<GarageController>();
    }

    [Fact]
    public void GarageShowsSavedCarFirstStepsWithinBoundsAndSelects()
    {
        PlayerInfo.CurrentCarName = "Coupe";
        GarageController garage = LoadGarage();
        VehicleVisuals[] shown = Object.FindObjectsOfType<VehicleVisuals>();
        // Each shown car is expected to stand on a spawn point, in the spawn points' order.
        Assert.Equal(garage.spawnPoints.Select(point => point.position), shown.Select(car => car.transform.position));
        Assert.Null(shown[0].GetComponent<Rigidbody>());
        // The saved Coupe is expected at index 2, so stepping starts from there.
        Assert.Equal(garage.spawnPoints[2], garage.orbitCameraController.orbitTarget);
        Assert.Equal("Complete 20 level to unlock", garage.unavailableText.text);

        // Three steps back from index 2 reach 0, and the third must not go below it. After 12
        // frames (1.2 s) the camera is expected 6 units from that point, to three decimals.
        garage.Previous();
        garage.Previous();
        garage.Previous();
        Host.Frames(12);
        Assert.Equal(6, Vector3.Distance(garage.mainCamera.transform.position, garage.spawnPoints[0].position), 3);
        // Six steps forward from 0 are expected to stop at index 4, which is locked at level 0.
        for (int i = 0; i < 6; i++) garage.Next();
        Assert.Equal((garage.spawnPoints[4], "Locked"), (garage.orbitCameraController.orbitTarget, garage.unavailableText.text));

        // One step back reaches index 3, and selecting it saves Van. Selecting is expected to open
        // the level panel and turn the orbit camera off, and Back is expected to undo both.
        garage.Previous();
        garage.Select();
        Assert.Equal(("Van", 3), (PlayerInfo.CurrentCarName, PlayerInfo.CurrentCarIndex));
        Assert.True(garage.selectLevelConfig.selectLevelPanel.activeSelf && !garage.orbitCameraController.enabled);
        garage.OnBackButtonPressed();
        Assert.True(!garage.selectLevelConfig.selectLevelPanel.activeSelf && garage.orbitCameraController.enabled);
        // The menu button only requests the scene, so one more frame is needed before it becomes
        // active.
        garage.OnMenuButtonClick();
        Host.Frames(1);
        Assert.Equal("MainMenu", Host.ActiveScene);
    }

    [Fact]
    public void SavedCarWithoutSpawnPointFallsBackToTheFirstCar()
    {
        PlayerInfo.CurrentCarName = "Jeep";
        // Registers a variant scene that builds the garage and then keeps only its first two spawn
        // points, so the saved Jeep has no point of its own.
        Host.Scene("SmallGarage", () => { Example.Garage(); GarageController small = Example.Find<GarageController>(); small.spawnPoints = small.spawnPoints.Take(2).ToArray(); });
        Load("SmallGarage");
        GarageController garage = Example.Find<GarageController>();
        Assert.Equal(garage.spawnPoints[0], garage.orbitCameraController.orbitTarget);
    }

    [Theory]
    [InlineData(9, false, "10000")]
    [InlineData(10, false, "11000")]
    [InlineData(30, false, "11110")]
    [InlineData(0, true, "11111")]
    public void CarsUnlockAtLevelTenTwentyThirtyAndForAdmins(int levelReached, bool admin, string selectable)
    {
        PlayerInfo.LevelReached = levelReached;
        PlayerInfo.IsAdmin = admin;
        GarageController garage = LoadGarage();
        string shown = "";
        // Next runs after each read, so the five characters stand for cars 0 to 4 in order. 1
        // means the select button shows and the unavailable overlay does not.
        for (int i = 0; i < 5; i++, garage.Next())
        {
            shown += garage.selectButton.activeSelf && !garage.unavailableCarOverlay.activeSelf ? "1" : "0";
        }
        Assert.Equal(selectable, shown);
    }

    [Fact]
    public void LevelPickerOpensReachedLevelsAndLoadsTheChosenOne()
    {
        GarageController garage = LoadGarage();
        // With no level reached, only level 1 is expected to be open.
        Assert.Equal("1:AvailableLevel 2:UnavailableLevel", Example.LevelButtons());
        Transform content = garage.selectLevelConfig.scrollViewContent.transform;
        Assert.Equal("Preview2", content.GetChild(1).GetComponent<Image>().sprite.name);
        // Clicking the locked second level is expected to leave the garage active after a frame.
        content.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Host.Frames(1);
        Assert.Equal("Garage", Host.ActiveScene);

        PlayerInfo.IsAdmin = true;
        // As admin, the same button is expected to load Level and to store 1, the second level's
        // index, under the key level.
        LoadGarage().selectLevelConfig.scrollViewContent.transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Host.Frames(1);
        Assert.Equal(1, SceneTransaction.Instance.Get<int>("level"));
        Assert.Equal("Level", Host.ActiveScene);
    }

    [Fact]
    public void DragTurnsAndPinchZoomsTheCameraAndHidesTheHelp()
    {
        GarageController garage = LoadGarage();
        OrbitCamera orbit = garage.orbitCameraController;
        // A 50-pixel drag to the right is expected to give a yaw of 15.
        Example.Drag(new Vector3(400, 300, 0), new Vector3(450, 300, 0));
        Assert.Equal(15, orbit.yaw, 3);
        Assert.True(PlayerInfo.GarageTutorialViewed);
        Host.Pointer(new Vector3(400, 300, 0), down: true);
        // A touch's previous position is its position minus its delta, so the touches were at
        // (300,300) and (400,300). The gap shrinks from 100 to 50, and the orbit distance is
        // expected to become 7.
        Host.touches = new[] { new Touch { position = new Vector2(300, 300) }, new Touch { position = new Vector2(350, 300), deltaPosition = new Vector2(-50, 0) } };
        Host.Frames(1);
        Host.touches = new Touch[0];
        Assert.Equal(7, orbit.distance, 3);
        Host.Frames(25);
        Assert.False(garage.rotateHelpImage.activeSelf);
    }

    [Fact]
    public void HelpImageShowsOnceWhenNoDragHappens()
    {
        GarageController garage = LoadGarage();
        // The help image is expected to appear between 18 and 20 frames after loading, and not at
        // all within 25 frames on a second load.
        Host.Frames(18);
        Assert.False(garage.rotateHelpImage.activeSelf);
        Host.Frames(2);
        Assert.True(garage.rotateHelpImage.activeSelf);
        garage = LoadGarage();
        Host.Frames(25);
        Assert.False(garage.rotateHelpImage.activeSelf);
    }

    [Fact]
    public void GesturesGiveMovesPerFrameASwipeOnReleaseAndCancelOutsideTheOverlay()
    {
        LoadGarage();
        var moves = new List<Vector2>();
        var swipes = new List<Vector2>();
        GestureDetector.Instance.onMove += moves.Add;
        GestureDetector.Instance.onSwipe += swipes.Add;
        // A drag is expected to report a zero move at the press, then the (30, -10) step, and one
        // swipe on release.
        Example.Drag(new Vector3(100, 100, 0), new Vector3(130, 90, 0));
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(30, -10) }, moves);
        Assert.Single(swipes);

        // Two drags that start or end at x = 900 are expected to add only one move between them
        // and no swipe.
        Example.Drag(new Vector3(100, 100, 0), new Vector3(900, 100, 0));
        Example.Drag(new Vector3(900, 100, 0), new Vector3(100, 100, 0));
        Assert.Equal(3, moves.Count);
        Assert.Single(swipes);
    }
}
