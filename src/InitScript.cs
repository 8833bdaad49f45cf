using RALNEDEX;
using UnityEngine;

public class InitScript : MonoBehaviour {
    private bool IsAdmin = 
#if RELEASE_VERSION || !DEVELOPMENT_BUILD
        false;
#else
        true;
#endif
    public int PlayerInfoVersion = 1;
	// Use this for initialization
	void Start ()
	{
        PlayerInfo.IsAdmin = IsAdmin;
        PlayerInfo.Update(PlayerInfoVersion);
    }
}
