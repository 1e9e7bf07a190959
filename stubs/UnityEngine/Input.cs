// This file stands in for Unity's input, camera and OnMouse messages: the host sets the pointer, buttons and keys.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        /// <summary>The pointer in screen pixels; the host moves it.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>The host presses (true) or releases (false) a key; mouse buttons are Mouse0..Mouse2.</summary>
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) held.Add(key); else held.Remove(key); }
        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }

        internal static void NextFrame()
        {
            down.Clear(); up.Clear();
            down.UnionWith(held.Except(last));
            up.UnionWith(last.Except(held));
            last.Clear(); last.UnionWith(held);
        }
        internal static void Reset() { held.Clear(); last.Clear(); down.Clear(); up.Clear(); mousePosition = new Vector3(); }

        public static bool GetKey(KeyCode key) { return last.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool GetButtonDown(string button) { return Button(button).Any(GetKeyDown); }
        /// <summary>
        /// Only "Jump" (Space) is mapped; any other name gives no keys and so false, where Unity
        /// throws an ArgumentException for a button that is not set up.
        /// </summary>
        static KeyCode[] Button(string button)
        {
            switch (button)
            {
                case "Jump": return new[] { KeyCode.Space };
                default: return new KeyCode[0];
            }
        }

        public static float GetAxis(string axis)
        {
            // Gives -1, 0 or 1 at once, like Unity's GetAxisRaw rather than its smoothed GetAxis;
            // any other axis gives 0 where Unity throws.
            if (axis == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
            return 0f;
        }
    }

    /// <summary>An orthographic camera on a fixed screen of Screen.width × Screen.height pixels.</summary>
    public partial class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Gives the first Camera on any active object, with no check of the MainCamera tag or of
        /// enabled, both of which Unity's Camera.main requires.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    /// <summary>Sends OnMouseEnter/Exit/Down/Drag/Up to the object whose collider is under the pointer.</summary>
    static class Mouse
    {
        static GameObject over, pressed;

        internal static void Reset() { over = null; pressed = null; }

        internal static void Step()
        {
            Camera cam = Camera.main;
            GameObject now = null;
            if (cam != null)
            {
                Collider2D hit = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(Input.mousePosition));
                now = hit == null ? null : hit.gameObject;
            }
            if (over != now)
            {
                if (over != null) Engine.SendToObject(over, "OnMouseExit");
                if (now != null) Engine.SendToObject(now, "OnMouseEnter");
                over = now;
            }
            if (Input.GetMouseButtonDown(0) && now != null) { pressed = now; Engine.SendToObject(now, "OnMouseDown"); }
            if (pressed != null && Input.GetMouseButton(0)) Engine.SendToObject(pressed, "OnMouseDrag");
            if (pressed != null && Input.GetMouseButtonUp(0))
            {
                Engine.SendToObject(pressed, "OnMouseUp");
                if (pressed == now) Engine.SendToObject(pressed, "OnMouseUpAsButton");
                pressed = null;
            }
        }
    }
}
