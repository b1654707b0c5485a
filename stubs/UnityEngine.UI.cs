// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): labels, images,
// buttons and layout, nothing drawn. The host shows the active labels as text.
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    /// <summary>Runtime listeners only: they are not copied by Instantiate.</summary>
    public class UnityEvent {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke() {
            foreach (UnityAction call in listeners.ToArray()) {
                call();
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
    }

    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class Button : Behaviour {
        public class ButtonClickedEvent : Events.UnityEvent {
        }

        private readonly ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked; } }
    }

    public class GridLayoutGroup : Behaviour {
        public Vector2 cellSize;
        public Vector2 spacing;
    }

    public class ScrollRect : Behaviour {
    }
}
