/*
 * View for a parent object. Its Show, Hide, DisplayHighLight and DisplayNormal first run the base
 * behaviour, then repeat the same call on each entry of showObjectViews whose Transform is a
 * direct child of currentObjectView's Transform. Only direct children match, but a child that is
 * itself a ParentObjectView passes the call on to its own children, so the effect can reach deeper
 * levels. Hide also hides the sign label once the children are done.
 */
using UnityEngine;
using DG.Tweening;


namespace SELBETO
{
    /// <summary>
    /// 父对象方法，
    /// 控制父对象显示，会影响到子对象
    /// </summary>
    public class ParentObjectView : ShowObjectViewBase
    {
        public ParentObjectView()
        {

        }
        protected override void Start()
        {
            base.Start();
        }
        /// <summary>
        /// 显示动画 
        /// </summary>
        public override void Show()
        {
            base.Show();
            //将子对象也一起显示
            for (int i = 0; i < showObjectViews.Length; i++)
            {
                if (showObjectViews[i].Transform.parent == currentObjectView.Transform)
                {
                    showObjectViews[i].Show();
                }
            }
        }
        /// <summary>
        /// 隐藏状态
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            //将子对象也一起隐藏
            for (int i = 0; i < showObjectViews.Length; i++)
            {
                if (showObjectViews[i].Transform.parent == currentObjectView.Transform)
                {
                    showObjectViews[i].Hide();
                }
            }
            //隐藏标记
            HideSignLabel();
        }

        /// <summary>
        /// 显示高亮状态
        /// </summary>
        public override void DisplayHighLight()
        {
            base.DisplayHighLight();
            for (int i = 0; i < showObjectViews.Length; i++)
            {
                if (showObjectViews[i].Transform.parent == currentObjectView.Transform)
                {
                    showObjectViews[i].DisplayHighLight();
                }
            }
        }
        /// <summary>
        /// 显示正常状态
        /// </summary>
        public override void DisplayNormal()
        {
            base.DisplayNormal();
            for (int i = 0; i < showObjectViews.Length; i++)
            {
                if (showObjectViews[i].Transform.parent == currentObjectView.Transform)
                {
                    showObjectViews[i].DisplayNormal();
                }
            }
        }
    }
}
