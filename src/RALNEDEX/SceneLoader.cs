using UnityEngine.SceneManagement;

namespace RALNEDEX
{
    public static class SceneLoader
    {
        /// <summary>
        /// Loads the scene asynchronously or at once, in place of the open scenes (single) or beside
        /// them (additive).
        /// </summary>
        public static void LoadScene(Scenes scene, bool async, bool single)
        {
            LoadSceneMode mode = single ? LoadSceneMode.Single : LoadSceneMode.Additive;
            if (async)
            {
                SceneManager.LoadSceneAsync(scene.ToString(), mode);
            }
            else
            {
                SceneManager.LoadScene(scene.ToString(), mode);
            }
        }
    }
}
