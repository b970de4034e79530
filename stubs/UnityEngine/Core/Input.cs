// Stand-in for the engine's Input: no device; the host presses keys and releases the mouse button for one frame, a
// test puts touches on the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttonsUp = new HashSet<int>();
        private static Touch[] touches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => index >= 0 && index < touches.Length ? touches[index] : throw new ArgumentException("Index out of bounds.");

        /// <summary>Not engine API: the touches on the screen from now on, frame after frame, until set again.</summary>
        public static void SetTouches(params Touch[] now) => touches = now;

        /// <summary>Not engine API: GetKeyDown(key) is true from now to the end of the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        /// <summary>Not engine API: GetMouseButtonUp(button) is true from now to the end of the next frame.</summary>
        public static void ReleaseMouseButton(int button) => buttonsUp.Add(button);

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsUp.Clear();
        }
    }
}
