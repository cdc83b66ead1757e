// Stand-in for UnityEngine.Time: simulated time. Each PlayerLoop frame adds a fixed step, so runs are exact.
namespace UnityEngine
{
    public sealed class Time
    {
        // the fixed step of one simulated frame, in seconds
        internal static float s_Step = 1f / 30f;
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static int s_FrameCount;

        public static float time { get { return s_Time; } }

        public static float deltaTime { get { return s_DeltaTime; } }

        public static float realtimeSinceStartup { get { return s_Time; } }
    }
}
