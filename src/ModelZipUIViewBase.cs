/*
 * Base for the editor windows, giving each the same prefab path and a dynamic, normal, pierce
 * display setup.
 */
using SELBETO;
using SELBETO.UI;

public class ModelZipUIViewBase : UIViewBase
{
    public ModelZipUIViewBase()
    {
        this.UIPath = "EditorPath/ModelZipWindow";
        this.UIDisType.mUIViewType = UIViewType.DynamicUIView;
        this.UIDisType.mUIViewMode = UIViewMode.NORMAL;
        this.UIDisType.mUIPierceType = UIPierceType.Pierce;
    }
}
