/*
 * Form that builds a new extension-info record and appends it to the view model's ModelListInfos,
 * whose OnAdd event the data manager window uses to draw a row. OK needs a non-empty NameCN, gives
 * the record a fresh time-based Id and maps the dropdown index to a type name through GetTypeName.
 * Hiding clears the Id and the text inputs.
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

[CustomUIClass("ModelToolInfoAddWindow", typeof(ModelToolInfoAddWindow))]
public class ModelToolInfoAddWindow : AnatomyModelToolUIBase
{
    ModelToolViewModel modelToolViewModel;
    InputField input_nameCN;
    InputField input_nameEN;
    Dropdown dropdown_Type;
    InputField input_content;
    private string infoId;

    public ModelToolInfoAddWindow()
    {
        UIDisType.mUIViewType = UIViewType.SingleUI_RemoveStack_CloseAll;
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
        RegistButtonEvent("Btn_Close", EventTriggerType.PointerClick, (o) =>
        {
            HideSelf(null);
        });

        RegistButtonEvent("Btn_OK", EventTriggerType.PointerClick, (o) =>
        {
            // With an empty NameCN, OK adds nothing and the form stays open.
            if (string.IsNullOrEmpty(input_nameCN.text)) return;
            string _type = ModelExtensionInfo.GetTypeName(dropdown_Type.value);
            ModelExtensionInfo model = new ModelExtensionInfo()
            {
                Id = Util.CreateIDByTime(),
                NameCN = input_nameCN.text,
                NameEN = input_nameEN.text,
                Type = _type,
                Content = input_content.text
            };
            // A new record is appended each time, with no duplicate check on the name.
            modelToolViewModel.ModelListInfos.Add(model);
            HideSelf(null);
        });
    }
    private void UpdateInfo(ModelExtensionInfo _old, ModelExtensionInfo _new)
    {
        modelToolViewModel.ModelExtensionInfos.Update(_old, _new);
    }

    public override void HideView(Action _action = null)
    {
        base.HideView(_action);
        // The dropdown is not reset, so the next add starts with the last chosen type.
        infoId = "";
        input_nameCN.text = "";
        input_nameEN.text = "";
        input_content.text = "";
    }

    /// <summary>
    /// Returns the index of the first entry whose NameCN is a substring of _info.NameCN, else -1;
    /// for example, an entry named "Arm" matches a new "Armbone".
    /// </summary>
    private int IsExistList(ObservableList<ModelExtensionInfo> _list, ModelExtensionInfo _info)
    {
        for(int i = 0; i < _list.Count; i++)
        {
            if (_info.NameCN.Contains(_list[i].NameCN))
            {
                return i;
            }
        }
        return -1;
    }
}
