// Stand-in for UnityEngine.Input, KeyCode, Event, Screen and Cursor, fed by the headless commands (key, hold, release, mouse).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7,
        JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15,
        JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press, bool tap)> s_queued = new List<(KeyCode, bool, bool)>();
        static readonly List<KeyCode> s_tapped = new List<KeyCode>();
        internal static readonly List<KeyCode> s_downOrder = new List<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        // how far the mouse moved since the last frame, which the mouse axes report
        static Vector3 s_mouseLast, s_mouseDelta;
        public static bool anyKey => s_held.Count > 0;

        internal static void Queue(KeyCode key, bool press, bool tap) => s_queued.Add((key, press, tap));

        // At the start of a frame: taps of the last frame go up, queued presses and releases take effect.
        internal static void NewFrame()
        {
            s_down.Clear(); s_up.Clear(); s_downOrder.Clear();
            s_mouseDelta = mousePosition - s_mouseLast;
            s_mouseLast = mousePosition;
            foreach (var k in s_tapped) { s_held.Remove(k); s_up.Add(k); }
            s_tapped.Clear();
            foreach (var (k, press, tap) in s_queued)
            {
                if (press)
                {
                    if (s_held.Add(k) || tap) { s_down.Add(k); s_downOrder.Add(k); }
                    if (tap) s_tapped.Add(k);
                }
                else if (s_held.Remove(k)) s_up.Add(k);
            }
            s_queued.Clear();
        }

        internal static void Reset()
        {
            s_held.Clear(); s_down.Clear(); s_up.Clear(); s_queued.Clear(); s_tapped.Clear(); s_downOrder.Clear();
            mousePosition = s_mouseLast = s_mouseDelta = Vector3.zero;
        }

        internal static KeyCode Parse(string name)
        {
            if (Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k)) return k;
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name == "enter") return KeyCode.Return;
            if (name.Length >= 4 && name.StartsWith("mouse ") && int.TryParse(name.Substring(6), out var b)) return KeyCode.Mouse0 + b;
            if (name == "up" || name == "down" || name == "left" || name == "right") return Parse(name + "Arrow");
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        static KeyCode[] Button(string name)
        {
            switch (name)
            {
                case "Jump": return new[] { KeyCode.Space };
                case "Fire1": return new[] { KeyCode.Mouse0, KeyCode.LeftControl };
                case "Fire2": return new[] { KeyCode.Mouse1, KeyCode.LeftAlt };
                case "Fire3": return new[] { KeyCode.Mouse2, KeyCode.LeftShift };
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space };
                case "Cancel": return new[] { KeyCode.Escape };
                case "Horizontal": return new[] { KeyCode.A, KeyCode.D, KeyCode.LeftArrow, KeyCode.RightArrow };
                case "Vertical": return new[] { KeyCode.W, KeyCode.S, KeyCode.UpArrow, KeyCode.DownArrow };
                default: return Array.Empty<KeyCode>();
            }
        }
        /// <summary>
        /// An unknown button name gives false in this stub, while Unity throws an ArgumentException
        /// for a button that the input manager does not set up.
        /// </summary>
        public static bool GetButton(string buttonName) => Array.Exists(Button(buttonName), GetKey);

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
                // the input manager's default mouse axes: a tenth of the pixels moved
                case "Mouse X": return s_mouseDelta.x * 0.1f;
                case "Mouse Y": return s_mouseDelta.y * 0.1f;
                // An unknown axis gives 0 in this stub, while Unity throws an ArgumentException
                // for an axis that the input manager does not set up.
                default: return 0f;
            }
        }
        /// <summary>
        /// In this stub this is just GetAxisRaw. Unity's GetAxis smooths keyboard axes toward their
        /// target over several frames, so here Horizontal and Vertical jump straight between -1, 0
        /// and 1.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
    }

    public enum EventType { KeyDown = 4, KeyUp = 5, Repaint = 7 }

    public sealed class Event
    {
        public static Event current { get; set; }
        public EventType type { get; set; } = EventType.Repaint;
        public KeyCode keyCode { get; set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
    }

    public struct RefreshRate
    {
        public uint numerator, denominator;
        public double value => denominator == 0 ? 0 : (double)numerator / denominator;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public RefreshRate refreshRateRatio { get; set; }
    }

    public static class Screen
    {
        static readonly RefreshRate Hz60 = new RefreshRate { numerator = 60, denominator = 1 };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// This is always one fixed 1920 by 1080 entry at 60 Hz and ignores SetResolution, while
        /// Unity lists the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { new Resolution { width = 1920, height = 1080, refreshRateRatio = Hz60 } };
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRateRatio = Hz60 };
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        internal static void Reset() { width = 1920; height = 1080; fullScreen = true; }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
        internal static void Reset() { lockState = CursorLockMode.None; visible = true; }
    }
}
