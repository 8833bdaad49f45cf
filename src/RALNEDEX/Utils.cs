using UnityEngine;

namespace RALNEDEX
{
    public static class Utils
    {
        /// <summary>
        /// Makes an instantiated car display-only: its bodies and colliders go and its scripts are
        /// disabled, so it neither moves nor collides. Disabled scripts can still be called.
        /// </summary>
        public static void ClearGameObject(GameObject target)
        {
            foreach (Rigidbody body in target.GetComponentsInChildren<Rigidbody>())
            {
                Object.Destroy(body);
            }
            foreach (Collider collider in target.GetComponentsInChildren<Collider>())
            {
                Object.Destroy(collider);
            }
            foreach (MonoBehaviour script in target.GetComponentsInChildren<MonoBehaviour>())
            {
                script.enabled = false;
            }
        }
    }
}
