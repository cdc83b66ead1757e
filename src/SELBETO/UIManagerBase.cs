using System;

namespace SELBETO
{
    /// <summary>
    /// 界面管理接口 that UIMgr routes to: UIManager (2D) or VRUIManager (3D).
    /// </summary>
    public interface UIManagerBase
    {
        string UIPath { get; }

        void Initialize(string _uiPath);

        void ShowUI(string _viewName, object _uiData, object _posData, Action _onCompleted);

        void HideUI(string _viewName, Action _onCompleted = null);

        void UpdateUI(string _viewName, object _uiData = null);

        void Clear();
    }
}
