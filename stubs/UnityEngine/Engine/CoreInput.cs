// Stand-in for the Unity engine's Input and KeyCode; the host feeds keys (UnityStandIn.Engine.PressKey/SetKey/TypeText).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        internal static readonly Queue<KeyCode> presses = new Queue<KeyCode>();
        internal static string typed = "";
        internal static Vector3 mouse;
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(),
            release = new HashSet<KeyCode>(), setDown = new HashSet<KeyCode>(), setUp = new HashSet<KeyCode>();
        static string text = "";

        internal static void Reset()
        {
            presses.Clear(); typed = ""; text = ""; mouse = default;
            foreach (var s in new[] { held, down, up, release, setDown, setUp }) s.Clear();
        }

        internal static void SetKey(KeyCode key, bool isDown) { (isDown ? setDown : setUp).Add(key); (isDown ? setUp : setDown).Remove(key); }

        // one queued press a frame: down (and held) this frame, up the next
        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in release) { held.Remove(k); up.Add(k); }
            release.Clear();
            foreach (var k in setUp) if (held.Remove(k)) up.Add(k);
            foreach (var k in setDown) if (held.Add(k)) down.Add(k);
            setUp.Clear(); setDown.Clear();
            if (presses.Count > 0 && !held.Contains(presses.Peek()) && !up.Contains(presses.Peek()))
            {
                var k = presses.Dequeue();
                held.Add(k); down.Add(k); release.Add(k);
            }
            text = typed + string.Concat(down.Select(Char));
            typed = "";
        }

        /// <summary>
        /// Only letters, digits, space, keypad digits, Return, KeypadEnter and Backspace give
        /// characters, and letters are always lowercase: Shift is not applied and punctuation keys
        /// add nothing, whereas Unity's inputString carries the character actually typed.
        /// </summary>
        static string Char(KeyCode k) =>
            k >= KeyCode.A && k <= KeyCode.Z || k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 || k == KeyCode.Space ? ((char)k).ToString() :
            k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9 ? ((char)('0' + (k - KeyCode.Keypad0))).ToString() :
            k == KeyCode.Return || k == KeyCode.KeypadEnter ? "\n" : k == KeyCode.Backspace ? "\b" : "";

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool anyKey => held.Count > 0;
        public static string inputString => text;
        public static Vector3 mousePosition => mouse;

        static KeyCode Parse(string name)
        {
            name = name.ToLowerInvariant();
            if (name.Length == 1 && (char.IsLetterOrDigit(name[0]) || name[0] == ' ')) return (KeyCode)name[0];
            if (name.Length == 3 && name[0] == '[' && char.IsDigit(name[1])) return KeyCode.Keypad0 + (name[1] - '0');
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "return": return KeyCode.Return;
                case "enter": return KeyCode.KeypadEnter;
                case "escape": return KeyCode.Escape;
                case "backspace": return KeyCode.Backspace;
                case "delete": return KeyCode.Delete;
                case "tab": return KeyCode.Tab;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            if (name[0] == 'f' && int.TryParse(name.Substring(1), out int f) && f >= 1 && f <= 15) return KeyCode.F1 + (f - 1);
            // Unity also knows names such as "left shift", "page up", "home" or "mouse 0"; this
            // parser throws for them, as it does for any name outside its list.
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
