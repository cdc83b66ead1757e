/*
 * Serializable data holders for student, class, book, teacher, course-link and device details,
 * plus a JsonUtil helper that converts objects to and from JSON with Unity's JsonUtility.
 * xAPIExtensions gathers four of the info classes under Newtonsoft property names, while the other
 * classes rely on their public field names. JsonUtil sends list and array types through a private
 * one-field wrapper, because JsonUtility handles them only as a member of an object, and it strips
 * or adds that wrapper text around the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TestUserInfo
{
}

//xapi拓展
[System.Serializable]
public class xAPIExtensions
{
    /// <summary>
    /// Newtonsoft skips this member when it is null, so an extension block only carries the info
    /// objects that were set; the same holds for the three fields below.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute("studentInfo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public StudentInfo studentInfo;

    [Newtonsoft.Json.JsonPropertyAttribute("classInfo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public ClassInfo classInfo;

    [Newtonsoft.Json.JsonPropertyAttribute("bookInfo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public BookInfo bookInfo;

    [Newtonsoft.Json.JsonPropertyAttribute("teacherInfo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public TeacherInfo teacherInfo;
}

[System.Serializable]
public class LinkCourse
{
    public string linkCourse;
    public string linkCourseId;
    public string linkGroup;
    public string linkGroupId;
    public string linkClass;
    public string linkClassId;
    public string linkClassNumber;
    public string linkUnit;
    public string linkUnitId;

    public LinkCourse()
    {

    }

    /// <summary>
    /// Copies each argument into the field of the same name; the parameterless constructor leaves
    /// every field null.
    /// </summary>
    public LinkCourse(string _linkCourse, string _linkCourseId, string _linkGroup, string _linkGroupId, string _linkClass, string _linkClassId,
        string _linkClassNumber, string _linkUnit, string _linkUnitId)
    {
        linkCourse = _linkCourse;
        linkCourseId = _linkCourseId;
        linkGroup = _linkGroup;
        linkGroupId = _linkGroupId;
        linkClass = _linkClass;
        linkClassId = _linkClassId;
        linkClassNumber = _linkClassNumber;
        linkUnit = _linkUnit;
        linkUnitId = _linkUnitId;
    }
}

/// <summary>
/// DeviceInfo 部件。1.0.9 移除iOS个性化信息：BundleDist，BundleName
/// </summary>
[System.Serializable]
public class DeviceInfo
{
    public string AppVersion;
    public string ApplicationId;
    public string ApplicationName;
    public string TerminalType;
    public string Mac;
    public string NetType;
    public string IP;
    public string TerminalModel;
    public string SiteID;
    public string Resolution;

    public DeviceInfo()
    {

    }

    /// <summary>
    /// Assigns each argument to its matching field, in the same order as the fields are declared.
    /// </summary>
    public DeviceInfo(string _AppVersion, string _ApplicationId, string _ApplicationName, string _TerminalType,
        string _Mac, string _NetType, string _IP, string _TerminalModel, string _SiteID, string _Resolution)
    {
        AppVersion = _AppVersion;
        ApplicationId = _ApplicationId;
        ApplicationName = _ApplicationName;
        TerminalType = _TerminalType;
        Mac = _Mac;
        NetType = _NetType;
        IP = _IP;
        TerminalModel = _TerminalModel;
        SiteID = _SiteID;
        Resolution = _Resolution;
    }
}

[System.Serializable]
public class StudentInfo
{
    public string ID;
    public string bookID;
    public string classID;
    public string teacherID;
    public string userName;
    public string scroe;
    public string time;
    public string error;
}

[System.Serializable]
public class ClassInfo
{
    public string ID;
    public string name;
    public string num;
}

[System.Serializable]
public class BookInfo
{
    public string ID;
    public string bookType;
}

[System.Serializable]
public class TeacherInfo
{
    public string ID;
    public string name;
}

/// <summary>
/// JSON 解释，用于把JSON转换为T，或者T转换为JSON
/// </summary>
public static class JsonUtil
{
    //将对象转为JSON
    public static string ToJson<T>(T obj)
    {
        // A null object yields an empty string instead of calling JsonUtility.
        if (obj == null) return "";

        //按值类型转为JSON
        if (typeof(T).GetInterface("IList") != null)
        {
            Pack<T> pack = new Pack<T>() { data = obj };
            var oldValue = JsonUtility.ToJson(pack);
            string s = oldValue;
            // Drops the 8-character prefix {"data": and the closing brace; for a list holding 1
            // and 2 the wrapper text {"data":[1,2]} has length 14, so Substring(8, 5) returns
            // [1,2].
            return s.Substring(8, s.Length - 9);
        }

        //按引用转为JSON（这里可能会有JSON与传入对象类型不符的问题，需注意）。
        return JsonUtility.ToJson(obj);
    }

    //将JSON转为对象。
    public static T FromJson<T>(string json)
    {
        // An empty string returns the default (null) only for class types; for any other type it
        // goes on to parsing.
        if (json == "")
            if (typeof(T).IsClass) return default;

        //按值类型解析
        if (typeof(T).GetInterface("IList") != null)
        {
            // Rebuilds the wrapper object around the incoming array text so it matches the shape
            // of Pack<T>, the reverse of the trimming in ToJson.
            json = "{\"data\":" + json + "}";
            Pack<T> _pack = JsonUtility.FromJson<Pack<T>>(json);

            UnityEngine.Debug.Log(JsonUtility.ToJson(_pack));

            return _pack.data;
        }

        //安引用解析。
        return JsonUtility.FromJson<T>(json);
    }

    //加一层结构，以正确解析 List 和 Array。本质是：因被解析元素为值类型，JSON加上一层结构处理引用存储。
    private class Pack<T>
    {
        public T data;
    }
}
