/*
 * Lets other code show or hide the car's saloon part by switching that child object on or off.
 */
using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// The car's visual parts.
    /// </summary>
    public class VehicleVisuals : MonoBehaviour
    {
        public GameObject saloon;

        public void SetSaloonVisible(bool visible)
        {
            // Nothing happens when no saloon is set or it has been destroyed.
            if (saloon)
            {
                saloon.SetActive(visible);
            }
        }
    }
}
