/*
 * Parent node cell whose click override only clears its own IsFold flag, which is separate from
 * the base class's private one.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

namespace SELBETO.TreeMenu
{
    /// <summary>
    /// 子节点
    /// </summary>
    public class TreeParentButtonView : TreeButtonView
    {

        private bool IsFold;

        public TreeParentButtonView()
        {
            IsFold = true;
        }

        protected override void RegistButtonEvent()
        {
            if (IsFold)
            {
                IsFold = false;
            }


        }
    }
}
