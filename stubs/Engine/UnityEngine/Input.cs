// Stand-in for Unity's Input and KeyCode (UnityEngine): key presses and the pointer that the host or a test delivers (Input.PressKey, Input.SetMouse, Input.hoverObject)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33, Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool? pendingMouse;
        static bool mouseHeld, mouseDown;
        public static GameObject hoverObject;
        public static Vector3 mousePosition { get; set; }

        public static void PressKey(KeyCode k) { pending.Add(k); }
        public static void SetMouse(Vector3 pos, bool isDown) { mousePosition = pos; pendingMouse = isDown; }

        internal static void BeginFrame()
        {
            foreach (var k in pending) down.Add(k);
            pending.Clear();
            if (pendingMouse.HasValue)
            {
                if (pendingMouse.Value && !mouseHeld) { mouseDown = true; mouseHeld = true; }
                else if (!pendingMouse.Value && mouseHeld) mouseHeld = false;
                pendingMouse = null;
            }
        }
        internal static void EndFrame() { down.Clear(); mouseDown = false; }
        internal static void ResetInput() { pending.Clear(); down.Clear(); pendingMouse = null; mouseHeld = mouseDown = false; hoverObject = null; mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode k) => down.Contains(k) || (k == KeyCode.Mouse0 && mouseDown);
        /// <summary>
        /// In this stub only button 0 can report a press, and any other button always gives false.
        /// Unity reports presses for every mouse button. Also, mousePosition can be set here, while
        /// Unity's Input.mousePosition is read-only.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }
}
