/*
 * Serializable data shapes for models: path records (as a plain class and as a ScriptableObject
 * asset), a tree of ModelData nodes built with fluent extension methods, and lists of descriptive
 * info per model. The AddChild overloads return the parent node, so chained calls keep adding to
 * the same node. Create ignores its receiver and returns a new node.
 */
using System.Collections.Generic;
using UnityEngine;
using SELBETO;

[System.Serializable]
public class ModelPathInfo
{
    public string ModelID;
    public string ModeRootName;
    public string ModelInfoPath;
    public string ModelAssetPath;
    public string ModelDetailInfoPath;
    public string ModelSignInfoPath;
}


/// <summary>
/// Holds the same paths as ModelPathInfo, without ModelID, as a Unity asset.
/// </summary>
public class ModelBaseInfo : ScriptableObject
{
    public string ModeRootName;
    public string ModelInfoPath;
    public string ModelAssetPath;
    public string ModelDetailInfoPath;
    public string ModelSignInfoPath;
}

[System.Serializable]
public class ModelData
{
    public string ID;
    public string Index;
    public string Name;
    [SerializeField]
    public List<ModelData> ChildData;

    public ModelData(string _id)
    {
        ID = _id;
        // Both constructors create ChildData, so AddChild works on any node built through them.
        ChildData = new List<ModelData>();
    }

    public ModelData(string _id, string _index)
    {
        ID = _id;
        Index = _index;
        ChildData = new List<ModelData>();
    }
}

public static class ModelDataExtension
{
    /// <summary>
    /// Assigning _md changes only the local parameter. After md.Create("a"), md is unchanged unless
    /// the caller stores the returned node. Because extension methods accept a null receiver, this
    /// also works on a null variable.
    /// </summary>
    public static ModelData Create(this ModelData _md, string _id)
    {
        _md = new ModelData(_id);
        return _md;
    }

    public static ModelData Create(this ModelData _md, string _id, string _index)
    {
        _md = new ModelData(_id, _index);
        return _md;
    }

    /// <summary>
    /// The parent is returned, not the new child. a.AddChild("1").AddChild("2") gives a two
    /// children, "1" and "2". To add grandchildren, build the child first and pass it to the
    /// ModelData overload.
    /// </summary>
    public static ModelData AddChild(this ModelData _md, string _id)
    {
        ModelData md = new ModelData(_id);
        _md.ChildData.Add(md);
        return _md;
    }

    public static ModelData AddChild(this ModelData _md, string _id, string _index)
    {
        ModelData md = new ModelData(_id, _index);
        _md.ChildData.Add(md);
        return _md;
    }

    public static ModelData AddChild(this ModelData _md, ModelData _m)
    {
        // The node is added by reference, so later edits to _m appear in the tree. Adding the same
        // node twice lists it twice.
        _md.ChildData.Add(_m);
        return _md;
    }
}

[System.Serializable]
public class ModelInfo
{
    [SerializeField]
    public List<string> Images;
    [SerializeField]
    public string Name = "";
    [SerializeField]
    public string ID = "";
    [SerializeField]
    public string EnName = "";
    [SerializeField]
    public string EnAudio = "";
    [SerializeField]
    public string Video = "";
    [SerializeField, TextArea]
    public string Info = "";
}

[System.Serializable]
public class ModelInfoData
{
    [SerializeField]
    public List<ModelInfo> ModelInfoList = new List<ModelInfo> ();
}

[System.Serializable]
public class ModelInfoDataScript : ScriptableObject
{
    public List<ModelInfo> ModelInfoList;
}
