/*
 * Camera and view records. ViewCameraInfo holds static default camera values. CameraViewInfo and
 * ViewData store a camera pose as plain floats. ModelViewData extends ThumbInfoData with a list of
 * ViewData entries and serves as ModelViewWindow's thumbnail data type.
 */
using System.Collections.Generic;
using SELBETO;
using UnityEngine;

public class ViewCameraInfo
{
    /// <summary>
    /// These static fields can be changed, and a change is seen by every later reader.
    /// </summary>
    public static Vector3 Position = new Vector3(4.71f, 10.43f, 2.85f);
    public static float Distance = 17.0f;
    public static float X = 14.0f;
    public static float Y = 1.0f;
}

[System.Serializable]
public class CameraViewInfo
{
    public float PosX;
    public float PosY;
    public float PosZ;
    public float Distance;
    public float AngleX;
    public float AngleY;
}

/// <summary>
/// 视图数据-单个数据
/// </summary>
[System.Serializable]
public class ViewData
{
    public string modelID;

    public float CamPosX;
    public float CamPosY;
    public float CamPosZ;
    public float CamDistance;
    public float CamAngleX;
    public float CamAngleY;
    public string ShowObjects;
    public string HideObjects;
    public string SelectObjects;
}

/// <summary>
/// 视图数据-总数
/// </summary>
[System.Serializable]
public class ModelViewData : ThumbInfoData
{
    [SerializeField]
    public List<ViewData> ViewDataList;

    public ModelViewData()
    {
        ViewDataList = new List<ViewData>();
    }

    public void AddViewData(ViewData _viewData)
    {
        ViewDataList.Add(_viewData);
    }

    public void RemoveViewData(ViewData _viewData)
    {
        // Remove matches by reference, since ViewData does not override Equals. Removing an absent
        // entry leaves the list unchanged, and the returned bool is not used.
        bool flag = ViewDataList.Remove(_viewData);
    }

    public void RemoveViewData(int _index)
    {
        // RemoveAt throws ArgumentOutOfRangeException for an index outside 0 to Count - 1.
        ViewDataList.RemoveAt(_index);
    }
}
