/*
 * Toolbar that turns button presses and toggle changes into messenger broadcasts, and enables or
 * dims buttons from two selection counters on the anatomy view model. InitView finds the controls,
 * binds the counter handlers and the reset handler, and wires each control's listener. It then
 * forces the undo button to its disabled look, because no cancel count has been received yet.
 * Dispose unbinds the counters and the reset handler.
 */
using SELBETO.Anatomy;
using SELBETO.UI;

using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;
using SELBETO;
using Loxodon.Framework.Execution;
using Loxodon.Framework.Interactivity;
[CustomUIClass(@"ModelInfoEditorToolBar", typeof(ModelInfoEditorToolBar))]
public class ModelInfoEditorToolBar : AnatomyModelToolUIBase
{

    IMessenger messenger;
    protected AnatomyViewModel AnatomyViewModel;

    Button btn_hideSel;

    Button btn_hideOther;

    Button btn_selectOther;

    Button btn_undo;

    Button btn_reset;

    Button btn_forcus;

    Toggle tg_hide;

    Toggle tg_drag;

    Toggle tg_selectMulti;

    ToggleGroup tgGroup;

    /// <summary>
    /// The messenger and view model are fetched here, so both exist before InitView binds to them.
    /// </summary>
    public ModelInfoEditorToolBar() : base()
    {
        messenger = SimpleContext.Get<IMessenger>();
        AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
    }
    string infoId;
    public override void InitView()
    {
        base.InitView();

        AnatomyViewModel.LoadReset += OnReset;
        // Takes the first ToggleGroup found under the toolbar; OnReset turns off every toggle in
        // it.
        tgGroup = UIObject.GetComponentInChildren<ToggleGroup>();

        AnatomyViewModel.Bind<int>(@"SelectedAnatomyViewCount", SetButtonEnabel);
        AnatomyViewModel.Bind<int>(@"CancelAnatomyViewCount", SetCancelButtonEnable);

        btn_reset = UIObject.transform.FindChildByName<Button>(@"btn_reset");
        // The focus button's object is named btn_focus, and the three toggles are found under btn_
        // names.
        btn_forcus = UIObject.transform.FindChildByName<Button>(@"btn_focus");
        tg_hide = UIObject.transform.FindChildByName<Toggle>(@"btn_hide");
        tg_drag = UIObject.transform.FindChildByName<Toggle>(@"btn_drag");
        tg_selectMulti = UIObject.transform.FindChildByName<Toggle>(@"btn_multiSelect");
        btn_selectOther = UIObject.transform.FindChildByName<Button>(@"btn_selectOther");
        btn_undo = UIObject.transform.FindChildByName<Button>(@"btn_undo");
        btn_hideSel = UIObject.transform.FindChildByName<Button>(@"btn_hideSel");
        btn_hideOther = UIObject.transform.FindChildByName<Button>(@"btn_hideOther");

        btn_reset.onClick.AddListener(() =>
        {
            messenger.Broadcast(AnatomyMessageType.Reset.ToString());
        });
        btn_hideSel.onClick.AddListener(() =>
        {
            messenger.Broadcast(AnatomyMessageType.HideSel.ToString());
        });
        btn_hideOther.onClick.AddListener(() =>
        {
            messenger.Broadcast(AnatomyMessageType.HideOther.ToString());
        });
        btn_selectOther.onClick.AddListener(() =>
        {
            messenger.Broadcast(AnatomyMessageType.SelectOtherModel.ToString());
        });
        btn_undo.onClick.AddListener(() =>
        {
            messenger.Broadcast(AnatomyMessageType.UndoSelectModel.ToString());;
        });
        btn_forcus.onClick.AddListener(() =>
        {
            messenger.Broadcast(AnatomyMessageType.Forcus.ToString());
        });
        // Each toggle broadcasts its new on or off state as a bool payload.
        tg_hide.onValueChanged.AddListener((o) =>
        {
            messenger.Broadcast<bool>(AnatomyMessageType.MultiHideModel.ToString(),o);
        });

        tg_drag.onValueChanged.AddListener((o) => {
            messenger.Broadcast<bool>(AnatomyMessageType.MultiDragHideModel.ToString(), o);
        });

        tg_selectMulti.onValueChanged.AddListener((o) =>
        {
            messenger.Broadcast<bool>(AnatomyMessageType.MultiSelectModel.ToString(), o);
        });
        SetCancelButtonEnable(0, 0);
    }
    public override void Dispose()
    {
        base.Dispose();
        AnatomyViewModel.UnBind<int>(@"SelectedAnatomyViewCount", SetButtonEnabel);
        AnatomyViewModel.UnBind<int>(@"CancelAnatomyViewCount", SetCancelButtonEnable);
        AnatomyViewModel.LoadReset -= OnReset;

    }
    /// <summary>
    /// Undo is usable while CancelAnatomyViewCount is above zero and is tinted white; at zero or
    /// below it is disabled and tinted gray (100, 100, 100).
    /// </summary>
    void SetCancelButtonEnable(int _old, int _new)
    {
        if (_new > 0)
        {
            btn_undo.interactable = true;
            SetButtonColor(btn_undo, Util.RGBToColor(255, 255, 255, 255));
        }
        else
        {
            btn_undo.interactable = false;
            SetButtonColor(btn_undo, Util.RGBToColor(100, 100, 100, 255));
        }
    }
    /// <summary>
    /// Hide-selected, hide-others and select-others need at least two selected views. A count of 1
    /// disables and grays all three, and a count of 2 enables them and tints them white.
    /// </summary>
    void SetButtonEnabel(int _old, int _new)
    {
        if (_new < 2)
        {
            btn_hideSel.interactable = false;
            btn_hideOther.interactable = false;
            btn_selectOther.interactable = false;
            SetButtonColor(btn_hideSel, Util.RGBToColor(100, 100, 100, 255));
            SetButtonColor(btn_hideOther, Util.RGBToColor(100, 100, 100, 255));
            SetButtonColor(btn_selectOther, Util.RGBToColor(100, 100, 100, 255));
        }
        else
        {
            btn_hideSel.interactable = true;
            btn_hideOther.interactable = true;
            btn_selectOther.interactable = true;
            SetButtonColor(btn_hideSel, Util.RGBToColor(255, 255, 255, 255));
            SetButtonColor(btn_hideOther, Util.RGBToColor(255, 255, 255, 255));
            SetButtonColor(btn_selectOther, Util.RGBToColor(255, 255, 255, 255));
        }
    }

    /// <summary>
    /// Tints both the img_activeBk image and the tex_name label under the button, so both children
    /// must exist.
    /// </summary>
    void SetButtonColor(Button _button, Color _color)
    {
        _button.transform.FindChildByName<Image>("img_activeBk").color = _color;
        _button.transform.FindChildByName<Text>("tex_name").color = _color;

    }
    /// <summary>
    /// Setting isOn to false fires the multi-select listener when the toggle was on, which
    /// broadcasts MultiSelectModel with false. SetAllTogglesOff then clears every toggle in the
    /// group.
    /// </summary>
    void OnReset()
    {
        tg_selectMulti.isOn = false;
        tgGroup.SetAllTogglesOff();
    }

}
