namespace SELBETO.Anatomy
{
    /// <summary>
    /// 动画模型展示：在解剖模型展示基类上加动画列表，加载完后交给动画视图模型
    /// </summary>
    public class AnimationModelShower : AnatomyModelShowerBase
    {
        /// <summary>
        /// Fetched once at construction, so it is never refreshed later; SetAnim checks it for null
        /// before use.
        /// </summary>
        protected AnatomyViewModel AnatomyViewModel;

        /// <summary>
        /// 动画列表
        /// </summary>
        protected AnimationListInfo animListInfo;

        public AnimationModelShower() : base()
        {
            AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
        }

        /// <summary>
        /// 把动画列表交给动画视图模型，并打开动画按钮
        /// </summary>
        protected void SetAnim()
        {
            AnimationViewModel animationViewModel = ViewModelBinder.Get<AnimationViewModel>();
            // Each view model may be missing, so handing over the list and enabling the animation
            // button are guarded separately, and either can happen without the other.
            if (animationViewModel != null)
            {
                animationViewModel.AnimListInfo = animListInfo;
            }
            if (AnatomyViewModel != null)
            {
                AnatomyViewModel.EnableAnim.Value = true;
            }
        }
    }
}
