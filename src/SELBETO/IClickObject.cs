namespace SELBETO
{
    /// <summary>
    /// 可点击对象: marks a model view that reacts to clicks.
    /// </summary>
    public interface IClickObject
    {
    }
}
