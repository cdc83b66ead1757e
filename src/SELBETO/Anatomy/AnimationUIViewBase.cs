/*
 * Base for animation views: sets the prefab path, a normal view type that leaves other views
 * shown, and the PUC pierce type.
 */
using SELBETO.UI;
namespace SELBETO.Anatomy
{
    public class AnimationUIViewBase : UIViewBase
    {
        public AnimationUIViewBase()
        {
            UIPath = "<animation-ui-prefab-path>";
            UIDisType.mUIViewType = UIViewType.Normal;
            UIDisType.mUIViewMode = UIViewMode.NoHideOther;
            UIDisType.mUIPierceType = UIPierceType.PUC;
        }
    }
}
