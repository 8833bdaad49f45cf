namespace RALNEDEX
{
    /// <summary>
    /// The game's scenes, each named as its scene file.
    /// </summary>
    public enum Scenes
    {
        MainMenu,
        Garage,
        Level,
        MultiPlayerMap
    }
}
