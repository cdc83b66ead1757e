// Stand-in for UnityEngine.QualitySettings: the chosen level is kept; nothing is drawn differently.
namespace UnityEngine
{
    public sealed class QualitySettings
    {
        static int s_Level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            s_Level = index;
        }
    }
}
