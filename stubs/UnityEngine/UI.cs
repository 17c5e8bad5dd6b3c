// Stand-in for Unity's engine: the UI components (Button, Text, RectTransform), the EventSystem
// (no UI raycasting) and an empty SceneManagement.
using System;

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override Object Copy() { var b = (Button)base.Copy(); b.onClick = new ButtonClickedEvent(); return b; }

        public class ButtonClickedEvent
        {
            event Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        void Awake() => current = this;
        /// <summary>
        /// Ignores pointerId and always answers false, whereas Unity's EventSystem checks whether
        /// that pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
