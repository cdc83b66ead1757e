/*
 * A left-side control bar that registers as a normal-screen, multi-view panel that hides nothing
 * when shown. Its catalogs button dispatches an open-window UI event whose only payload is the
 * string "ModelViewData".
 */
using UnityEngine;
using SELBETO;

/// <summary>
/// 模型左侧控制条
/// </summary>
[CustomUIClass("ModelLeftControlBar", typeof(ModelLeftControlBar))]
public class ModelLeftControlBar : ObjectShowerUIBase
{
    Transform btn_bg;
    Transform btn_open;
    Transform btn_catalogs;
    Transform btn_catalogs_checkMark;
    Transform btn_notes;
    Transform btn_captures;

    bool catalogFlag;

    public ModelLeftControlBar()
    {
        UIDisType.mUIViewType = SELBETO.UI.UIViewType.NormalScreen;
        UIDisType.mUIViewMode = SELBETO.UI.UIViewMode.MultiView;
        UIDisType.mUIPierceType = SELBETO.UI.UIPierceType.HideNone;
    }

    public override void InitView()
    {
        base.InitView();

        RegistButtonClickEvent("btn_catalogs", (p) =>
        {
            // The window to open is named only by this string, so it must match a name that the
            // listener of this event accepts. The click argument p is ignored.
            ManagerCenter.Dispatch(
                Consts.I_IVE_UI_EVENT, Consts.I_IVE_UI_EVENT_OPEN_WINDOW, "ModelViewData");
        });
    }
}
