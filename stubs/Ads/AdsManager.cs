// Stand-in for the ad service, which is outside this code: it prints what it would show and keeps
// the last request for a caller to read. No ads are shown.
using UnityEngine;

public enum Location { MainMenu }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance { get; private set; }

    public string LastShown { get; private set; }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowAds(Location location)
    {
        Show("ad at " + location);
    }

    public void ShowMoreGames()
    {
        Show("more games page");
    }

    private void Show(string what)
    {
        LastShown = what;
        System.Console.WriteLine("[ads stand-in] would show the " + what);
    }
}
