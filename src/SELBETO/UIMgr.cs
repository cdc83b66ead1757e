/*
 * Entry point for UI calls. SetUIMode picks the 2D UIManager or VRUIManager as the UIManagerBase
 * target, and Initialize, ShowUI, HideUI, UpdateUI, UIPath and Clear forward to that target.
 * SetUIMode must run first, or those calls hit a null field. SetResolution always goes to the 2D
 * manager, and the 3DUI methods always go to VRUIManager, whatever the mode. The instance comes
 * from MonoSingletonProperty, and OnDisable unbinds and disposes it.
 */
using System;
using SELBETO;
using UnityEngine;

namespace SELBETO
{
public class UIMgr : ControlBase<UIModuleManager>, ISingleton, IDisposable
{
    public enum UIModeType
    {
        UI2D,
        UI3D
    }
    
    public static UIMgr Instance
    {
        get
        {
            return MonoSingletonProperty<UIMgr>.Instance;
        }
    }
    public void Dispose()
    {
        MonoSingletonProperty<UIMgr>.Dispose();
    }
    public void OnSingletonInit()
    {

    }
    void OnDisable()
    {
        UnBind();
        Dispose();
    }
    /// <summary>
    /// Excute the specified Message.
    /// </summary>
    /// <param name="areaCode">area code</param>
    /// <param name="Message">object Message</param>
    public override void Excute(string areaCode, object Message)
    {

    }

    /// <summary>
    /// Raises the init event.
    /// </summary>
    public override void OnInit()
    {

    }

    /// <summary>
    /// Gives the ControlBase UIModuleManager's shared instance.
    /// </summary>
    protected override UIModuleManager GetInstance()
    {
        return UIModuleManager.Instace;
    }

    public string UIPath
    {
        get { return UIMgrObj.UIPath; }
    }

    UIManagerBase UIMgrObj;

    public UIModeType UIMode;
    
    public void SetUIMode(UIMgr.UIModeType _type)
    {
        UIMode = _type;
        // Any value other than UI2D selects the VR manager.
        if (_type == UIModeType.UI2D)
            UIMgrObj = UIManager.Instance;
        else
        {
            UIMgrObj = VRUIManager.Instance;
        }
       
    }

    public void SetResolution(int _w, int _h)
    {
        UIManager.Instance.SetResolution(_w, _h);
    }

    public void OnCreate()
    {
        ;
    }

    public void Initialize(string _uiPath)
    {
       
        UIMgrObj.Initialize(_uiPath);
       
    }

    public void Initialize3D(string _uiPath)
    {
        VRUIManager.Instance.Initialize(_uiPath);
    }

    public void ShowUI(string _viewName, object _uiData = null, object _posData = null, Action _onCompleted = null)
    {
        UIMgrObj.ShowUI(_viewName, _uiData, _posData, _onCompleted);
    }

    public void HideUI(string _viewName, Action _onCompleted = null)
    {
        UIMgrObj.HideUI(_viewName, _onCompleted);
    }

   

    public void UpdateUI(string _viewName, object _uiData = null)
    {
        UIMgrObj.UpdateUI(_viewName, _uiData);
    }
    #region 3DUI
    public void Show3DUI(string _viewName, object _uiData = null, object _posData = null, Action _onCompleted = null)
    {
       
        VRUIManager.Instance.ShowUI(_viewName, _uiData, _posData, _onCompleted);
    }

    public void Hide3DUI(string _viewName, Action _onCompleted = null)
    {
        VRUIManager.Instance.HideUI(_viewName, _onCompleted);
    }

    public void Update3DUI(string _viewName, object _uiData = null)
    {
        VRUIManager.Instance.UpdateUI(_viewName, _uiData);
    }
    #endregion
    public void Clear()
    {
        // Clears the selected manager and then VRUIManager; in 3D mode both calls reach the same
        // manager.
        UIMgrObj.Clear();
        VRUIManager.Instance.Clear();
    }
}
}
