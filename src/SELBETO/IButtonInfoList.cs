/*
 * Generic source of button info objects, returned as a list by GetInfoList.
 */
using System.Collections.Generic;

namespace SELBETO
{
    /// <summary>
    /// 按钮信息列表接口
    /// </summary>
    public interface IButtonInfoList<T>
    {
        List<T> GetInfoList();
    }
}
