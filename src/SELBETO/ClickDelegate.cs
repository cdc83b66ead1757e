using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 点击回调，参数是被点中的物体（没点中时为null）
    /// </summary>
    public delegate void ClickDelegate(GameObject _obj);
}
