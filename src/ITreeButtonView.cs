/// <summary>
/// Single method that hands one tree menu data item to a view.
/// </summary>
public interface ITreeButtonView
{
    void SetData(ITreeMenuData _data);
}
