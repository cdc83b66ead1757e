// Stand-in for UnityEngine.ScriptableObject: a data object; Resources.Load fills it from a JSON .asset file.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }
    }
}
