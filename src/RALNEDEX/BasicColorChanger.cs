/*
 * Sets one colour on every Renderer of the object and its children by writing each renderer's
 * material colour. CarColorChanger uses it unchanged. Each renderer, and each clone of one, gets a
 * material of its own, so painting one object leaves other copies of the same prefab as they were.
 */
using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// Paints the object's renderers.
    /// </summary>
    public class BasicColorChanger : MonoBehaviour
    {
        public void SetColor(Color color)
        {
            // The object's own Renderer is included with its children's. When there is no
            // Renderer, nothing is painted and nothing fails.
            foreach (Renderer paintedRenderer in gameObject.GetComponentsInChildren<Renderer>())
            {
                paintedRenderer.material.color = color;
            }
        }
    }
}
