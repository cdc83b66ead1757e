/*
 * Serializable sign placement records. SignLabel stores position and angles as strings formatted
 * to one decimal place and parses them back into vectors. SignLabelInfo groups labels under an ID
 * and a type, and SignInfoData holds those groups.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SignLabel
{
    public string ID;

    public string Name;

    public string Pos_X;
    public string Pos_Y;
    public string Pos_Z;

    public string Angle_X;
    public string Angle_Y;
    public string Angle_Z;

    public SignLabel(string _id, string _name, Vector3 _pos, Vector3 _angle)
    {
        ID = _id;
        Name = _name;

        // "F1" rounds to a tenth, so 1.26 is stored as "1.3" and finer precision is lost on the
        // round trip. ToString and float.Parse both use the current culture, so the stored decimal
        // separator follows that culture.
        Pos_X = _pos.x.ToString("F1");
        Pos_Y = _pos.y.ToString("F1");
        Pos_Z = _pos.z.ToString("F1");

        Angle_X = _angle.x.ToString("F1");
        Angle_Y = _angle.y.ToString("F1");
        Angle_Z = _angle.z.ToString("F1");
    }

    public Vector3 GetPosition()
    {
        Vector3 pos = Vector3.zero;
        // float.Parse throws if a field is null or not a number.
        pos.x = float.Parse(Pos_X);
        pos.y = float.Parse(Pos_Y);
        pos.z = float.Parse(Pos_Z);

        return pos;
    }

    public Vector3 GetAgle()
    {
        Vector3 angle = Vector3.zero;
        angle.x = float.Parse(Angle_X);
        angle.y = float.Parse(Angle_Y);
        angle.z = float.Parse(Angle_Z);

        return angle;
    }

}

[System.Serializable]
public class SignLabelInfo
{
    public string ID;
    public string Type;
    [SerializeField]
    public List<SignLabel> SignLabelList;

    public SignLabelInfo(string _id)
    {
        ID = _id;
        SignLabelList = new List<SignLabel>();
    }
}

public class SignInfoData
{
    [SerializeField]
    public List<SignLabelInfo> SignLabelInfoList = new List<SignLabelInfo>();
}
