// Stand-in for Unity's UI components (UnityEngine.UI, and UnityEngine.CanvasGroup). Not Unity:
// the components hold their state and draw nothing.
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public float fillAmount { get; set; } = 1;
        public Sprite overrideSprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Unlike Unity's Slider, setting value here neither clamps it to minValue..maxValue nor
        /// fires onValueChanged.
        /// </summary>
        public float value { get; set; }
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
        public float size { get; set; }
    }
}
