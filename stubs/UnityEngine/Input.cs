// Stand-in for UnityEngine.Input: buttons, keys, touches and joystick names that the host sets between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        P = 112,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> heldLastFrame = new HashSet<string>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static Touch[] frameTouches = new Touch[0];
        static string[] joysticks = new string[0];

        // Host side.
        public static void SetButton(string name, bool isHeld)
        {
            if (isHeld) held.Add(name); else held.Remove(name);
        }

        public static void PressKey(KeyCode k) { keysDown.Add(k); }

        public static void SetTouches(params Touch[] t) { frameTouches = t ?? new Touch[0]; }

        public static void SetJoystickNames(params string[] names) { joysticks = names ?? new string[0]; }

        // Game side.
        public static bool GetButtonDown(string buttonName) { return held.Contains(buttonName) && !heldLastFrame.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !held.Contains(buttonName) && heldLastFrame.Contains(buttonName); }
        /// <summary>
        /// Same test as GetKeyDown: true only in the frame PressKey was called, whereas Unity's
        /// GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// True in the frame after PressKey, since EndFrame moves the pressed keys here, whereas
        /// Unity reports GetKeyUp in the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
        public static Touch GetTouch(int index) { return frameTouches[index]; }
        public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

        // End of a frame: one-frame input expires.
        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
            keysUp.Clear();
            keysUp.UnionWith(keysDown);
            keysDown.Clear();
            frameTouches = new Touch[0];
        }

        internal static void Clear()
        {
            held.Clear();
            heldLastFrame.Clear();
            keysDown.Clear();
            keysUp.Clear();
            frameTouches = new Touch[0];
            joysticks = new string[0];
        }
    }
}
