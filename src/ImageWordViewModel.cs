using SELBETO;

/// <summary>
/// 图文详情数据的绑定
/// </summary>
 public class ImageWordViewModel : ViewModelBase
{ 
    /// <summary>
    /// 图片路径
    /// </summary>
    public BindableProperty<string> Path = new BindableProperty<string>();
    /// <summary>
    /// 标题
    /// </summary>
    public BindableProperty<string> Title = new BindableProperty<string>();
    /// <summary>
    /// 段落集合
    /// </summary>
    public ObservableList<ParagraphsItem> Paragraphs = new ObservableList<ParagraphsItem>();
}
