// Stand-in for UnityEngine.Input: no input device, so no key, button, axis or touch is ever down.
// Stand-in only: Input.SimulateKeyDown(key) presses a key for the current frame, and Input.EndFrame(),
// which the player loop calls at the end of each frame, lets it go.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly Touch[] s_NoTouches = new Touch[0];

        /// <summary>Stand-in only: the key reads as pressed (GetKeyDown and GetKey) until the frame ends.</summary>
        public static void SimulateKeyDown(KeyCode key)
        {
            s_Down.Add(key);
        }

        /// <summary>Stand-in only: ends the input frame, releasing simulated keys. Called by the player loop.</summary>
        public static void EndFrame()
        {
            s_Down.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKey(KeyCode key) => s_Down.Contains(key);

        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static float GetAxis(string axisName) => 0f;

        public static int touchCount => 0;
        public static Touch[] touches => s_NoTouches;
        public static Touch GetTouch(int index) => s_NoTouches[index];
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
}
