using UnityEngine;
using RALNEDEX;

/// <summary>
/// Level scene start: builds the location chosen in the garage with the saved car, moves on from
/// each end point parked on, and after the last one opens the next level and goes back to the garage.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    private LevelController levelController;
    private int levelIndex;
    private bool completed;

    void Start()
    {
        levelIndex = SceneTransaction.Instance.Get<int>("level");
        GameObject location = Instantiate(OGResources.Locations.GetAll()[levelIndex]);
        levelController = location.GetComponent<LevelController>();

        Transform startPoint = levelController.startPoint;
        levelController.playerCar = Instantiate(OGResources.Cars.Load(PlayerInfo.CurrentCarName),
                                                startPoint.position,
                                                startPoint.rotation);
        levelController.ChangeCarColors();
        levelController.OnPointReached = OnPointReached;
    }

    /// <summary>
    /// Fires every frame while parked; an index of TotalStages means the level is complete.
    /// </summary>
    private void OnPointReached(int index)
    {
        if (index < levelController.TotalStages)
        {
            levelController.SetPointReached(index);
        }
        else if (!completed)
        {
            completed = true;
            PlayerInfo.LevelReached = Mathf.Max(PlayerInfo.LevelReached, levelIndex + 1);
            levelController.OnDestroyLevel();
            SceneLoader.LoadScene(Scenes.Garage, true, true);
        }
    }
}
