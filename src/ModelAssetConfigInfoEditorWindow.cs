/*
 * Edits the Chinese name, English name and description of the bundle config data held by the
 * shared view model. InitView finds the three input fields, wires the Save, Close and Cancel
 * buttons, and binds UpdateInfo to the config property so later changes refill the inputs. Dispose
 * removes that binding. ShowView fills the inputs from the current value. Save copies the input
 * texts back into that object, passes it to the editor manager's SaveJsonData under the name
 * Config.txt, and then hides the window.
 */
using SELBETO;
using SELBETO.Anatomy;
using SELBETO.UI;
using System;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;

[CustomUIClass("ModelAssetConfigInfoEditorWindow", typeof(ModelAssetConfigInfoEditorWindow))]
public class ModelAssetConfigInfoEditorWindow : AnatomyModelToolUIBase {
    AnatomyViewModel anatomyViewModel;
    InputField input_nameCN;
    InputField input_nameEN;
    InputField input_content;
    ModelToolEditorMgr modelToolEditorMgr;


    string infoId;

    ModelExtensionInfo oldInfo;
    ModelExtensionInfo newInfo;

    public ModelAssetConfigInfoEditorWindow() {
        // Repeats the display settings already set by the base constructor, which runs before this
        // body.
        UIDisType.mUIViewType = UIViewType.NormalSystemUI;
        UIDisType.mUIViewMode = UIViewMode.ReverseChange;
        UIDisType.mUIPierceType = UIPierceType.PierceNone;
        // Both are fetched once here; InitView, Dispose and the button handlers all use these same
        // instances.
        this.anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        this.modelToolEditorMgr = SimpleContext.Get<ModelToolEditorMgr>();
    }


    public override void InitView() {
        base.InitView();
        input_nameCN = UIObject.transform.FindChildByName<InputField>("Input_NameCN");
        input_nameEN = UIObject.transform.FindChildByName<InputField>("Input_NameEN");
        input_content = UIObject.transform.FindChildByName<InputField>("Input_Content");

        RegistButtonEvent("Btn_Save", EventTriggerType.PointerClick, (o) => {
            SaveConfig();
            HideSelf();
        });

        // Close and Cancel both leave the stored data untouched, because they hide without calling
        // SaveConfig; the next ShowView refills the inputs from the stored value.
        RegistButtonEvent("Btn_Close", EventTriggerType.PointerClick, (o) => {
            HideSelf();
        });

        RegistButtonEvent("Btn_Cancel", EventTriggerType.PointerClick, (o) => {
            HideSelf();
        });

        // Uses the same name and delegate as the UnBind in Dispose, so the two calls stay paired.
        this.anatomyViewModel.Bind<BundleInfoData>("BundelInfoDataConfig", UpdateInfo);
    }

    public override void Dispose() {
        base.Dispose();
        this.anatomyViewModel.UnBind<BundleInfoData>("BundelInfoDataConfig", UpdateInfo);
    }

    void SaveConfig() {
        var dataconfig = this.anatomyViewModel.BundelInfoDataConfig.Value;
        dataconfig.NameCN = this.input_nameCN.text;
        dataconfig.NameEN = this.input_nameEN.text;
        dataconfig.Resume = this.input_content.text;
        this.modelToolEditorMgr.SaveJsonData("Config.txt", dataconfig);
    }

    void UpdateInfo(BundleInfoData _old, BundleInfoData _new) {
        // Checks the view model's current value rather than _new, so a change to null leaves the
        // inputs as they are.
        if (this.anatomyViewModel.BundelInfoDataConfig.Value == null) {
            return;
        }
        this.input_nameCN.text = _new.NameCN;
        this.input_nameEN.text = _new.NameEN;
        this.input_content.text = _new.Resume;
    }

    public override void ShowView(Action _action = null) {
        base.ShowView(_action);
        if (this.anatomyViewModel.BundelInfoDataConfig.Value == null) {
            return;
        }
        // Refills the inputs each time the window opens; _old is passed as null because UpdateInfo
        // reads only _new.
        UpdateInfo(null, this.anatomyViewModel.BundelInfoDataConfig.Value);
    }

    public override void HideView(Action _action = null) {
        base.HideView(_action);
    }
}
