using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// The player's saved profile, kept in PlayerPrefs; IsAdmin is set at start-up and not saved.
    /// </summary>
    public static class PlayerInfo
    {
        /// <summary>
        /// The options' radio items, in order.
        /// </summary>
        public enum ControlType
        {
            Buttons,
            SteeringWheel
        }

        public static bool IsAdmin;

        /// <summary>
        /// Saved data of an older version is dropped, and the new version saved.
        /// </summary>
        public static void Update(int version)
        {
            if (PlayerPrefs.GetInt("PlayerInfoVersion") < version)
            {
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetInt("PlayerInfoVersion", version);
            }
        }

        public static string CurrentCarName
        {
            get { return PlayerPrefs.GetString("CurrentCarName", null); }
            set { PlayerPrefs.SetString("CurrentCarName", value); }
        }

        public static int CurrentCarIndex
        {
            get { return PlayerPrefs.GetInt("CurrentCarIndex"); }
            set { PlayerPrefs.SetInt("CurrentCarIndex", value); }
        }

        public static int LevelReached
        {
            get { return PlayerPrefs.GetInt("LevelReached"); }
            set { PlayerPrefs.SetInt("LevelReached", value); }
        }

        public static bool GarageTutorialViewed
        {
            get { return PlayerPrefs.GetInt("GarageTutorialViewed") == 1; }
            set { PlayerPrefs.SetInt("GarageTutorialViewed", value ? 1 : 0); }
        }

        public static bool MenuTutorialViewed
        {
            get { return PlayerPrefs.GetInt("MenuTutorialViewed") == 1; }
            set { PlayerPrefs.SetInt("MenuTutorialViewed", value ? 1 : 0); }
        }

        /// <summary>
        /// Setting it also applies it.
        /// </summary>
        public static int QualityLevel
        {
            get { return PlayerPrefs.GetInt("QualityLevel", QualitySettings.GetQualityLevel()); }
            set
            {
                PlayerPrefs.SetInt("QualityLevel", value);
                QualitySettings.SetQualityLevel(value);
            }
        }

        public static ControlType SelectedControlType
        {
            get { return (ControlType)PlayerPrefs.GetInt("SelectedControlType"); }
            set { PlayerPrefs.SetInt("SelectedControlType", (int)value); }
        }
    }
}
