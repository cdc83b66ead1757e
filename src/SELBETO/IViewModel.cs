namespace SELBETO
{
    /// <summary>
    /// 视图模型接口
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// 初始化
        /// </summary>
        void OnInitial();

        /// <summary>
        /// 释放
        /// </summary>
        void Dispose();
    }
}
