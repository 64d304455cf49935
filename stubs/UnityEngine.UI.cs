// Stand-in for the engine's UI package (UnityEngine.UI, UnityEngine.EventSystems): graphics hold
// colour and sprite, buttons hold their click event; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public void SetNativeSize() { }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class ScrollRect : MonoBehaviour { }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Clicks reach buttons through the host; this only names the namespace the game imports.</summary>
    public class EventSystem : MonoBehaviour { }
}
