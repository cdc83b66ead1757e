// Stand-in for UnityEngine.Input: no input device, so no key, button, axis or touch is down unless simulated.
// Stand-in only: Input.SimulateKeyDown(key) presses a key for the current frame, and Input.EndFrame(),
// which the player loop calls at the end of each frame, lets it go. The mouse: SimulateMousePosition sets
// the pointer; SimulateMouseButtonDown(b) presses a button (GetMouseButtonDown this frame, GetMouseButton
// until SimulateMouseButtonUp(b), whose frame reads GetMouseButtonUp); SimulateAxis(name, value) sets an
// axis ("Mouse X", "Mouse Y", "Mouse ScrollWheel") for the current frame. Input.Reset(), called by
// PlayerLoop.Reset, releases everything.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly Touch[] s_NoTouches = new Touch[0];
        static readonly HashSet<int> s_MouseDown = new HashSet<int>();
        static readonly HashSet<int> s_MouseHeld = new HashSet<int>();
        static readonly HashSet<int> s_MouseUp = new HashSet<int>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Vector3 s_MousePosition;

        /// <summary>Stand-in only: the key reads as pressed (GetKeyDown and GetKey) until the frame ends.</summary>
        public static void SimulateKeyDown(KeyCode key)
        {
            s_Down.Add(key);
        }

        /// <summary>Stand-in only: the pointer's screen position, kept until set again.</summary>
        public static void SimulateMousePosition(Vector3 position)
        {
            s_MousePosition = position;
        }

        /// <summary>Stand-in only: presses a mouse button; it reads as down this frame and as held until released.</summary>
        public static void SimulateMouseButtonDown(int button)
        {
            s_MouseDown.Add(button);
            s_MouseHeld.Add(button);
        }

        /// <summary>Stand-in only: releases a mouse button; it reads as up this frame.</summary>
        public static void SimulateMouseButtonUp(int button)
        {
            s_MouseHeld.Remove(button);
            s_MouseUp.Add(button);
        }

        /// <summary>Stand-in only: an axis value for the current frame.</summary>
        public static void SimulateAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        /// <summary>Stand-in only: ends the input frame, releasing simulated keys, button presses/releases and axes. Called by the player loop.</summary>
        public static void EndFrame()
        {
            s_Down.Clear();
            s_MouseDown.Clear();
            s_MouseUp.Clear();
            s_Axes.Clear();
        }

        /// <summary>Stand-in only: releases every key and button and puts the pointer at the origin. Called by PlayerLoop.Reset.</summary>
        public static void Reset()
        {
            EndFrame();
            s_MouseHeld.Clear();
            s_MousePosition = Vector3.zero;
        }

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKey(KeyCode key) => s_Down.Contains(key);

        public static Vector3 mousePosition => s_MousePosition;
        public static bool GetMouseButton(int button) => s_MouseHeld.Contains(button);
        public static bool GetMouseButtonDown(int button) => s_MouseDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => s_MouseUp.Contains(button);
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;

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
