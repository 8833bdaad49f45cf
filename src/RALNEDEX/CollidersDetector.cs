/*
 * Tracks whether anything is inside this object's trigger by counting trigger enters and exits.
 * Callers poll IsCollided, and Reset lets them start a new check from zero.
 */
using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// Counts the colliders inside this object's trigger.
    /// </summary>
    public class CollidersDetector : MonoBehaviour
    {
        /// <summary>
        /// The count never drops below zero.
        /// </summary>
        private int collidersInside;

        void OnTriggerEnter(Collider other)
        {
            collidersInside++;
        }

        void OnTriggerExit(Collider other)
        {
            // This guard absorbs an exit that has no counted enter. For example, Reset while a car
            // is inside sets the count to 0, and the car leaving then leaves it at 0 rather than
            // -1.
            if (collidersInside > 0)
            {
                collidersInside--;
            }
        }

        public bool IsCollided()
        {
            return collidersInside > 0;
        }

        /// <summary>
        /// Clears the count even while colliders are still inside, so the next check starts empty.
        /// </summary>
        public void Reset()
        {
            collidersInside = 0;
        }
    }
}
