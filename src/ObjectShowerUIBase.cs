/*
 * Base UI view whose constructor sets the prefab path. Subclasses such as ModelLeftControlBar
 * inherit that path unless they change UIPath.
 */
using UnityEngine;
using UnityEngine.UI;
using SELBETO;
using SELBETO.UI;

/// <summary>
/// 解释器UI-基类
/// </summary>
[CustomUIClass("ObjectShowerUIBase", typeof(ObjectShowerUIBase))]
public class ObjectShowerUIBase : UIViewBase
{
    public ObjectShowerUIBase()
    {
        UIPath = "ModelViewGenerator/Prefab/ModelLeftControlBar";
    }
}
