// Stand-in for UnityEngine.GUI, GUILayout, GUISkin, GUIStyle and GUILayoutOption (immediate-mode GUI):
// nothing is drawn and no button is ever clicked; GUI.color is kept.
namespace UnityEngine
{
    public class GUIStyle
    {
    }

    public sealed class GUILayoutOption
    {
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle GetStyle(string styleName) => new GUIStyle();
    }

    public class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
        public static void Box(Rect position, string text, GUIStyle style) { }
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
}
