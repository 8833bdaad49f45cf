using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// The menu's collapsible list of buttons; its toggle does nothing while this is disabled.
    /// </summary>
    public class CollapsingMenuController : MonoBehaviour
    {
        public GameObject buttonsPanel;

        public void Toggle()
        {
            if (enabled)
            {
                buttonsPanel.SetActive(!buttonsPanel.activeSelf);
            }
        }
    }
}
