using UnityEngine;
using UnityEngine.UI;

namespace RALNEDEX
{
    /// <summary>
    /// A row of option items, one of them selected.
    /// </summary>
    public class RadioGroup : MonoBehaviour
    {
        public Graphic[] items = new Graphic[0];
        public Color selectedColor = Color.green;
        public Color defaultColor = Color.white;

        public void SelectItem(int index)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].color = i == index ? selectedColor : defaultColor;
            }
        }
    }
}
