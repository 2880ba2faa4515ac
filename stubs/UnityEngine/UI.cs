// Stand-in for Unity's UI and events: buttons with click listeners, texts and images.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Here only AddListener and Invoke exist, while Unity's UnityEvent also offers RemoveListener.
    /// </summary>
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}
