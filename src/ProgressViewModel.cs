using SELBETO;

/// <summary>
/// 进度条ViewModel
/// </summary>
public class ProgressViewModel : ViewModelBase
{
    /// <summary>
    /// 进度条进度绑定值
    /// </summary>
    public BindableProperty<float> Progress = new BindableProperty<float>();
}
