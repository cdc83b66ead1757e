/*
 * Base class for the anatomy model tool's UI views; it sets the prefab folder path and the shared
 * view type, mode and pierce settings.
 */
using SELBETO.UI;
using UnityEngine;
using UnityEngine.UI;

public class AnatomyModelToolUIBase : UIViewBase {
    public AnatomyModelToolUIBase() {
        UIPath = "UIConfig/Editor/AnatomyModelTool/UIPrefab/";
        UIDisType.mUIViewType = UIViewType.NormalSystemUI;
        UIDisType.mUIViewMode = UIViewMode.ReverseChange;
        UIDisType.mUIPierceType = UIPierceType.PierceNone;
    }
}
