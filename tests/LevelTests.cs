/*
 * Loads the Level scene with the Pickup and level index 0, stored in SceneTransaction before
 * loading. The tests check stage progress through the end points, parking that must not count, and
 * the drag force on a moving car. Painted reads a target renderer's colour to show how an end
 * point is marked.
 */
using RALNEDEX;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    private static LevelController LoadLevel()
    {
        PlayerInfo.CurrentCarName = "Pickup";
        SceneTransaction.Instance.Put("level", 0);
        Load("Level");
        return Example.Find<LevelController>();
    }

    private static Color Painted(Component target)
    {
        return target.GetComponent<Renderer>().material.color;
    }

    [Fact]
    public void ParkingOnEachEndPointInTurnCompletesTheLevelOnce()
    {
        LevelController level = LoadLevel();
        Assert.Equal(("Pickup(Clone)", level.startPoint.position), (level.playerCar.name, level.playerCar.transform.position));
        Assert.Contains(Painted(Example.Find<CarColorChanger>()), level.availableCarColors);
        Assert.False(level.endPoints[1].gameObject.activeSelf);

        // One frame parked on the first end point is expected to move the stage to 1, paint that
        // point active and show only the second point.
        Example.Park(level.playerCar, level.endPoints[0]);
        Host.Frames(1);
        Assert.Equal(1, level.CurrentStageIndex);
        Assert.Equal(level.activeEndPointColor, Painted(level.endPoints[0]));
        Assert.True(!level.endPoints[0].gameObject.activeSelf && level.endPoints[1].gameObject.activeSelf);

        // Reset is expected to put the stage back to 0 until the next frame finds the car still
        // parked there.
        level.Reset();
        Assert.Equal(0, level.CurrentStageIndex);
        Host.Frames(1);
        Assert.Equal(1, level.CurrentStageIndex);

        // Finishing the last stage is expected to raise LevelReached to 1 and return to Garage.
        // Calling OnPointReached with TotalStages again must not raise it.
        Example.Park(level.playerCar, level.endPoints[1]);
        Host.Frames(1);
        Assert.Equal(1, PlayerInfo.LevelReached);
        Assert.Equal("Garage", Host.ActiveScene);
        PlayerInfo.LevelReached = 0;
        level.OnPointReached(level.TotalStages);
        Assert.Equal(0, PlayerInfo.LevelReached);
    }

    [Fact]
    public void ParkingAcrossThePointOrBeyondUpdateDistanceDoesNotCount()
    {
        LevelController level = LoadLevel();
        // With a third argument of 0, the park is expected not to count, and the point keeps its
        // inactive colour.
        Example.Park(level.playerCar, level.endPoints[0], 0);
        Host.Frames(2);
        Assert.Equal(0, level.CurrentStageIndex);
        Assert.Equal(level.inactiveEndPointColor, Painted(level.endPoints[0]));

        level.updateDistance = 0.5f;
        // A car parked and then moved 1 unit along x is expected not to count once updateDistance
        // is 0.5.
        Example.Park(level.playerCar, level.endPoints[0]);
        level.playerCar.transform.position += new Vector3(1, 0, 0);
        Host.Frames(2);
        Assert.Equal(0, level.CurrentStageIndex);
    }

    [Fact]
    public void AerodynamicsSlowsAMovingCarByItsFormula()
    {
        Rigidbody body = Object.Instantiate(OGResources.Cars.Load("Sedan")).GetComponent<Rigidbody>();
        body.mass = 1000;
        body.velocity = new Vector3(0, 0, 10);
        Host.Frames(1);
        // The force is 10 × (8.514 + 15) = 235.14, and one 0.1 s frame on a mass of 1000 takes
        // 0.023514 off the speed, so z is expected to be 9.9765 to four decimals.
        float force = 10 * (10 * 0.3f * 2 * 1.10f * 1.29f + 15);
        Assert.Equal(10 - force * 0.1f / 1000, body.velocity.z, 4);
    }
}
