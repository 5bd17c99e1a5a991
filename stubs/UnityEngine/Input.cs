// Stand-in for the Unity engine's input, time and log, not the engine itself. Input is fed from the
// device side (Press, Release, SetAxis) by the host; a change is seen from the next frame on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The keys that the scripts name, numbered as in Unity; each joystick has a block of 20 buttons.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        A = 97,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
        Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
        Joystick3Button0 = 390, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4, Joystick3Button5, Joystick3Button6, Joystick3Button7, Joystick3Button8, Joystick3Button9,
        Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button5, Joystick4Button6, Joystick4Button7, Joystick4Button8, Joystick4Button9
    }

    public static class Input
    {
        static readonly List<(KeyCode key, bool pressed)> pending = new List<(KeyCode, bool)>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return Reads(held, key); }
        public static bool GetKeyDown(KeyCode key) { return Reads(down, key); }
        public static bool GetKeyUp(KeyCode key) { return Reads(up, key); }

        /// <summary>
        /// Joystick axes are read unsmoothed, so both calls give the value set; an axis never set reads 0.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0f; }

        public static void Press(KeyCode key) { pending.Add((key, true)); }
        public static void Release(KeyCode key) { pending.Add((key, false)); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        // A button held on joystick N also reads as the JoystickButton code of the same number.
        static bool Reads(HashSet<KeyCode> keys, KeyCode key)
        {
            return keys.Contains(key) || keys.Any(k => k >= KeyCode.Joystick1Button0 && k <= KeyCode.Joystick4Button9 &&
                KeyCode.JoystickButton0 + ((int)k - (int)KeyCode.Joystick1Button0) % 20 == key);
        }

        internal static void BeginFrame()
        {
            foreach (var (key, pressed) in pending)
                if (pressed ? held.Add(key) : held.Remove(key))
                    (pressed ? down : up).Add(key);
            pending.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            pending.Clear();
            held.Clear();
            axes.Clear();
            EndFrame();
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 s a frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }
}
