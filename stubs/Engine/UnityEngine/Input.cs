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
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool? pendingMouse;
        static bool mouseHeld, mouseDown, mouseUp;
        public static GameObject hoverObject;
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled = true;
        public static bool simulateMouseWithTouches = true;
        public static Vector3 acceleration => Vector3.zero;
        public static bool mousePresent => true;
        public static bool touchSupported => false;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static string inputString => "";

        public static void PressKey(KeyCode k) { pending.Add(k); }
        public static void SetMouse(Vector3 pos, bool isDown) { mousePosition = pos; pendingMouse = isDown; }

        internal static void BeginFrame()
        {
            foreach (var k in pending) { down.Add(k); up.Add(k); }
            pending.Clear();
            if (pendingMouse.HasValue)
            {
                if (pendingMouse.Value && !mouseHeld) { mouseDown = true; mouseHeld = true; }
                else if (!pendingMouse.Value && mouseHeld) { mouseUp = true; mouseHeld = false; }
                pendingMouse = null;
            }
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown = mouseUp = false; }
        internal static void ResetInput() { pending.Clear(); down.Clear(); up.Clear(); held.Clear(); pendingMouse = null; mouseHeld = mouseDown = mouseUp = false; hoverObject = null; mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode k) => down.Contains(k) || (k == KeyCode.Mouse0 && mouseDown);
        public static bool GetKeyDown(string name) => TryKey(name, out var k) && GetKeyDown(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k) || (k == KeyCode.Mouse0 && mouseUp);
        public static bool GetKeyUp(string name) => TryKey(name, out var k) && GetKeyUp(k);
        public static bool GetKey(KeyCode k) => down.Contains(k) || held.Contains(k) || (k == KeyCode.Mouse0 && mouseHeld);
        public static bool GetKey(string name) => TryKey(name, out var k) && GetKey(k);
        public static bool anyKeyDown => down.Count > 0 || mouseDown;
        public static bool anyKey => down.Count > 0 || held.Count > 0 || mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetButtonDown(string name) => false;
        public static bool GetButton(string name) => false;
        public static bool GetButtonUp(string name) => false;
        public static float GetAxis(string name) => 0f;
        public static float GetAxisRaw(string name) => 0f;
        static bool TryKey(string name, out KeyCode k)
        {
            k = KeyCode.None;
            if (string.IsNullOrEmpty(name)) return false;
            switch (name.ToLowerInvariant()) { case "escape": k = KeyCode.Escape; return true; case "space": k = KeyCode.Space; return true; case "return": case "enter": k = KeyCode.Return; return true; case "backspace": k = KeyCode.Backspace; return true; }
            if (name.Length == 1 && char.IsLetter(name[0])) { k = (KeyCode)char.ToLowerInvariant(name[0]); return true; }
            return Enum.TryParse(name, true, out k);
        }
    }
}
