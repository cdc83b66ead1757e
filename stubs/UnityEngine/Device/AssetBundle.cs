// Stand-in for UnityEngine.AssetBundle: Unity's bundle format can't be read here, so a bundle loaded
// from bytes holds no assets (LoadAsset gives null, LoadAllAssets and GetAllAssetNames give empty arrays).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        AssetBundle() { }

        public static AssetBundle LoadFromMemory(byte[] binary) =>
            binary == null || binary.Length == 0 ? null : new AssetBundle();

        public T LoadAsset<T>(string name) where T : Object => null;

        public T[] LoadAllAssets<T>() where T : Object => new T[0];

        public string[] GetAllAssetNames() => new string[0];

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
