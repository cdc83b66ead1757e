using System;
using SELBETO.UI;

namespace SELBETO
{
    /// <summary>
    /// 界面管理服务接口: opens a window by its view type.
    /// </summary>
    public interface IUIManager
    {
        void Initialize(string _uiPath);

        void ShowUIView<T>(Action _onCompleted = null) where T : UIViewBase, new();
    }
}
