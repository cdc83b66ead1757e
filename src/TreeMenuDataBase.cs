/*
 * Serializable tree node holding an ID, a name, a string index and a list of child nodes. The
 * constructor sets the ID and name and starts with an empty child list. Every property simply
 * reads and writes its field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TreeMenuDataBase:IModeData
{
    private List<IModeData> mChildData;//深度模型-子

    private string mID;
    private string mName;
    private string mIndex;

    public TreeMenuDataBase(string _menuID, string _menuName)
    {
        mID = _menuID;
        mName = _menuName;
        // Starts non-null so callers that check ChildData.Count work on a new node. The setter
        // accepts any list.
        mChildData = new List<IModeData>();
    }

    public List<IModeData> ChildData
    {
        get
        {
            return mChildData;
        }

        set
        {
            mChildData = value;
        }
    }
    public string ID
    {
        get
        {
            return mID;
        }

        set
        {
            mID = value;
        }
    }
    public string Name
    {
        get
        {
            return mName;
        }

        set
        {
            mName = value;
        }
    }
    public string Index
    {
        get
        {
            return mIndex;
        }

        set
        {
            mIndex = value;
        }
    }
}
