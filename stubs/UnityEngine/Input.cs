// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase: keys and touches come from the player loop's
// typed lines ("key <KeyCode> [frames]", "tap x y", "drag x1 y1 x2 y2 frames"), as a phone gives them.
using System.Collections.Generic;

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
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public int tapCount { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        // A typed touch: down at from, moved in a straight line to "to" over frames, lifted the frame after.
        sealed class Gesture
        {
            public int finger, frames, step = -1;
            public Vector2 from, to;
            public Vector2 At(int i) => Vector2.Lerp(from, to, frames == 0 ? 1f : Mathf.Clamp01((float)i / frames));
        }

        static readonly Dictionary<KeyCode, int> _queued = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> _held = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        static readonly List<Gesture> _gestures = new List<Gesture>();
        static readonly List<Touch> _touches = new List<Touch>();

        // A typed "key X [n]": down in the next frame, held for n frames (1 by default), up the frame after.
        internal static void Press(KeyCode key, int frames = 1) => _queued[key] = System.Math.Max(1, frames);

        // A typed touch, from the next frame on; a finger takes the lowest id not down, as on a phone.
        internal static void Drag(Vector2 from, Vector2 to, int frames)
        {
            int finger = 0;
            while (_gestures.Exists(g => g.finger == finger)) finger++;
            _gestures.Add(new Gesture { finger = finger, from = from, to = to, frames = System.Math.Max(0, frames) });
        }

        internal static void NextFrame()
        {
            _down.Clear();
            _up.Clear();
            foreach (KeyCode key in new List<KeyCode>(_held.Keys))
                if (--_held[key] <= 0)
                {
                    _held.Remove(key);
                    _up.Add(key);
                }
            foreach (var q in _queued)
            {
                if (!_held.ContainsKey(q.Key)) _down.Add(q.Key);
                _held[q.Key] = q.Value;
                _up.Remove(q.Key);
            }
            _queued.Clear();

            _touches.Clear();
            foreach (Gesture g in _gestures.ToArray())
            {
                int i = ++g.step;
                Vector2 pos = g.At(i), delta = i == 0 ? Vector2.zero : pos - g.At(i - 1);
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > g.frames ? TouchPhase.Ended
                    : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                // tapCount is always 1 here; Unity counts quick successive taps by the same
                // finger.
                _touches.Add(new Touch { fingerId = g.finger, position = pos, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase });
                if (phase == TouchPhase.Ended) _gestures.Remove(g);
            }
        }

        internal static void Clear()
        {
            _queued.Clear();
            _held.Clear();
            _down.Clear();
            _up.Clear();
            _gestures.Clear();
            _touches.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetKey(KeyCode key) => _held.ContainsKey(key);
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
        /// <summary>
        /// Names are parsed as KeyCode enum names ignoring case, so an unknown name gives false;
        /// Unity expects its own key names such as "left shift" and throws on unknown ones.
        /// </summary>
        public static bool GetKeyDown(string name) => System.Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k);
        public static bool GetKey(string name) => System.Enum.TryParse(name, true, out KeyCode k) && GetKey(k);
        public static bool GetKeyUp(string name) => System.Enum.TryParse(name, true, out KeyCode k) && GetKeyUp(k);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// Virtual buttons always read false here, since no Input Manager axes exist, unlike Unity,
        /// which maps them to configured keys.
        /// </summary>
        public static bool GetButton(string name) => false;
        public static bool GetButtonDown(string name) => false;
        public static bool GetButtonUp(string name) => false;
        /// <summary>
        /// Axes are always 0 here, whereas Unity reads the configured Input Manager axes.
        /// </summary>
        public static float GetAxis(string name) => 0f;
        public static float GetAxisRaw(string name) => 0f;
        public static bool anyKey => _held.Count > 0;
        public static bool anyKeyDown => _down.Count > 0;
        public static string inputString => "";
        /// <summary>
        /// The mouse position is always zero here, even when Mouse0 is pressed through a typed key.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool mousePresent => true;
        public static int touchCount => _touches.Count;
        public static Touch GetTouch(int index) => _touches[index];
        public static Touch[] touches => _touches.ToArray();
        public static bool multiTouchEnabled { get; set; }
        public static bool touchSupported => true;
        public static Vector3 acceleration => Vector3.zero;
    }
}
