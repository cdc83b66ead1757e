/*
 * Popup that edits the one extension-info record held in ModelEditorInfo. On show it binds
 * UpdateInfo to that property and copies the record into the inputs. OK builds a new record from
 * the inputs with the same Id and stores it back in ModelEditorInfo, and the binding hands the old
 * and new records to UpdateInfo for ModelExtensionInfos.Update. Hide removes the binding again.
 */
using DigitalOpus.MB.Core;
using DG.Tweening;
using Loxodon.Framework.Contexts;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;
using System;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Events;
using UnityEngine.UI;

[CustomUIClass("ModelToolInfoEditorWindow", typeof(ModelToolInfoEditorWindow))]
public class ModelToolInfoEditorWindow : AnatomyModelToolUIBase
{
    ModelToolViewModel modelToolViewModel;
    InputField input_nameCN;
    InputField input_nameEN;
    Dropdown dropdown_Type;
    InputField input_content;
    Button button_close;
    Button button_confirm;
    Button button_openThumb;
    InputField input_thumb;
    
    private string infoId;
    private ModelExtensionInfo oldInfo;
    private ModelExtensionInfo newInfo;

    public ModelToolInfoEditorWindow()
    {
        UIDisType.mUIViewType = UIViewType.PopUp;
        UIDisType.mUIViewMode = UIViewMode.PopUp;
        UIDisType.mUIPierceType = UIPierceType.Bottom;
        modelToolViewModel = ViewModelBinder.Get<ModelToolViewModel>();
    }

    public override void InitView()
    {
        base.InitView();
        input_nameCN = UIObject.transform.FindChildByName<InputField>("Input_NameCN");
        input_nameEN = UIObject.transform.FindChildByName<InputField>("Input_NameEN");
        input_content = UIObject.transform.FindChildByName<InputField>("Input_Content");
        dropdown_Type = UIObject.transform.FindChildByName<Dropdown>("Dropdown_Type");
        button_close = UIObject.transform.FindChildByName<Button>("Btn_Close");
        button_confirm = UIObject.transform.FindChildByName<Button>("Btn_OK");
        button_openThumb = UIObject.transform.FindChildByName<Button>("Btn_Thumb");
        input_thumb = UIObject.transform.FindChildByName<InputField>("Input_Thumb");
        button_close.onClick.AddListener(()=>
        {
            HideSelf(null);
        });
        button_confirm.onClick.AddListener(()=>
        {
            // Reusing infoId keeps the record's Id across the edit. The property is set before
            // HideSelf, so the binding made in ShowView is still in place when the value changes.
            string _type = ModelExtensionInfo.GetTypeName(dropdown_Type.value);
            ModelExtensionInfo model = new ModelExtensionInfo()
            {
                Id = infoId,
                NameCN = input_nameCN.text,
                NameEN = input_nameEN.text,
                Type = _type,
                Content = input_content.text
            };
            modelToolViewModel.ModelEditorInfo.Value = model;
            HideSelf(null);
        });
    }
    private void UpdateInfo(ModelExtensionInfo _old, ModelExtensionInfo _new)
    {
        modelToolViewModel.ModelExtensionInfos.Update(_old, _new);
    }
    private void UpdateField(ModelExtensionInfo _n)
    {
        // 旧对象值赋值
        oldInfo = _n;
        // The dropdown is set with GetTypeIndex, the counterpart of GetTypeName used on OK, so an
        // unchanged type comes back as the same name.
        infoId = oldInfo.Id;
        input_nameCN.text = oldInfo.NameCN;
        input_nameEN.text = oldInfo.NameEN;
        input_content.text = oldInfo.Content;
        dropdown_Type.value = oldInfo.GetTypeIndex();
    }

    public override void ShowView(Action _action = null)
    {
        base.ShowView(_action);
        // The binding is made on show and removed on hide, so only edits made while the popup is
        // visible reach UpdateInfo.
        modelToolViewModel.Bind<ModelExtensionInfo>("ModelEditorInfo", new BindableProperty<ModelExtensionInfo>.ValueChangedHandler(UpdateInfo));
        // 弹框打开时更新界面字段
        UpdateField(modelToolViewModel.ModelEditorInfo.Value);
    }

    public override void HideView(Action _action = null)
    {
        base.HideView(_action);
        modelToolViewModel.UnBind<ModelExtensionInfo>("ModelEditorInfo", new BindableProperty<ModelExtensionInfo>.ValueChangedHandler(UpdateInfo));
    }
}
