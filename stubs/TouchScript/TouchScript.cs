// Stand-in for TouchScript (touch and gesture input). There is no touch device here: no pointer
// or gesture event is ever raised, and there is no touch manager (TouchManager.Instance is null).
using System;
using System.Collections.Generic;
using TouchScript.Pointers;
using UnityEngine;

namespace TouchScript
{
    public interface ITouchManager
    {
        event EventHandler<PointerEventArgs> PointersPressed;
        event EventHandler<PointerEventArgs> PointersUpdated;
        event EventHandler<PointerEventArgs> PointersReleased;
        event EventHandler<PointerEventArgs> PointersRemoved;
        event EventHandler<PointerEventArgs> PointersCancelled;
    }

    public class PointerEventArgs : EventArgs
    {
        public IList<Pointer> Pointers { get; private set; }
    }

    public sealed class TouchManager : MonoBehaviour
    {
        /// <summary>
        /// Always null in this stub, unlike TouchScript, which returns its active touch manager.
        /// </summary>
        public static ITouchManager Instance { get { return null; } }
    }
}

namespace TouchScript.Pointers
{
    public class Pointer
    {
        public Vector2 Position { get; set; }
    }
}

namespace TouchScript.Layers
{
    public class FullscreenLayer : MonoBehaviour
    {
        public enum LayerType
        {
            MainCamera,
            Camera,
            Global,
        }

        public LayerType Type { get; set; }
    }
}

namespace TouchScript.Gestures
{
    public abstract class Gesture : MonoBehaviour
    {
        public int MinPointers { get; set; }
        public int MaxPointers { get; set; }
    }
}

namespace TouchScript.Gestures.TransformGestures
{
    public abstract class TransformGestureBase : Gesture
    {
        public event EventHandler<EventArgs> Transformed;
        public event EventHandler<EventArgs> TransformCompleted;

        public TransformGesture.TransformType Type { get; set; }
        /// <summary>
        /// Fixed in this stub at no movement and a scale factor of 1, while TouchScript reports
        /// each frame's change of the gesture.
        /// </summary>
        public Vector3 DeltaPosition { get { return Vector3.zero; } }
        public float DeltaScale { get { return 1f; } }
    }

    public class TransformGesture : TransformGestureBase
    {
        [Flags]
        public enum TransformType
        {
            Translation = 1,
            Rotation = 2,
            Scaling = 4,
        }
    }

    public class ScreenTransformGesture : TransformGestureBase
    {
    }
}
