// Stand-in for Unity's UI package (Graphic, Image, RawImage, Text, Button, Dropdown): only what this
// game's scripts, the example and the tests call. Not Unity's UI itself.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Dropdown : MonoBehaviour
    {
        public int value;
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Listeners added at run time are not copied to a clone.
        internal override Object Copy()
        {
            var copy = (Button)base.Copy();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }

        public class ButtonClickedEvent
        {
            private readonly List<System.Action> listeners = new List<System.Action>();

            public void AddListener(System.Action listener) => listeners.Add(listener);

            /// <summary>A click: the host calls it.</summary>
            public void Invoke() => listeners.ForEach(listener => listener());
        }
    }
}
