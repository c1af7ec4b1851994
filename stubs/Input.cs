/*
 * Stand-in for the Unity engine's input: touches, mouse button 0 mirrored from the touch, the
 * mouse position, keys, and the EventSystem's selected object. The host sets each frame's input
 * through `Engine` (Press, Move, Release, KeyDown, KeyUp).
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch? touch;
        static bool down, held, up;
        internal static bool overUI;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// This stub reports at most one touch, unlike Unity, which tracks every finger on the
        /// screen.
        /// </summary>
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        public static Touch[] touches { get { return touch.HasValue ? new[] { touch.Value } : new Touch[0]; } }
        /// <summary>
        /// Only button 0 ever reads as pressed here; Unity also reports the right and middle
        /// buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        internal static void Press(Vector2 position, GameObject ui)
        {
            mousePosition = position;
            touch = new Touch { position = position, phase = TouchPhase.Began };
            down = held = true;
            overUI = ui != null;
            if (EventSystems.EventSystem.current) EventSystems.EventSystem.current.SetSelectedGameObject(ui);
        }

        internal static void Move(Vector2 position)
        {
            mousePosition = position;
            touch = new Touch { position = position, phase = TouchPhase.Moved };
        }

        internal static void Release()
        {
            touch = new Touch { position = mousePosition, phase = TouchPhase.Ended };
            held = false;
            up = true;
        }

        /// <summary>After a frame: a press is held, a release is over.</summary>
        internal static void EndFrame()
        {
            if (touch.HasValue)
            {
                if (touch.Value.phase == TouchPhase.Ended) { touch = null; overUI = false; }
                else touch = new Touch { position = touch.Value.position, phase = TouchPhase.Stationary };
            }
            down = up = false;
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Clear() { touch = null; down = held = up = overUI = false; keysDown.Clear(); keysUp.Clear(); mousePosition = default; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        /// <summary>Whether the press of this frame is on a UI object.</summary>
        public bool IsPointerOverGameObject() { return Input.overUI; }
        void OnEnable() { current = this; }
    }
}
