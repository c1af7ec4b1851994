/*
 * Stand-in for the Unity UI: Text, Image, Button, Canvas, Sprite, UnityEvent and UnityAction, and
 * the soft-mask extension script. Nothing is drawn; the player prints what is shown.
 */
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine
{
    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        [System.NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.UI.Extensions
{
    public class SoftMaskScript : MonoBehaviour
    {
        public void SetMask() { }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
