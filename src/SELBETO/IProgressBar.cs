/*
 * A progress bar with a settable Progress value that can be shown and hidden.
 */
namespace SELBETO
{
    /// <summary>
    /// 进度条接口
    /// </summary>
    public interface IProgressBar
    {
        float Progress { get; set; }

        void Show();

        void Hide();
    }
}
