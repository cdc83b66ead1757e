namespace SELBETO
{
    /// <summary>
    /// 笔记接口: a note placed in the scene.
    /// </summary>
    public interface InoteInfo
    {
        void Dispose();
    }
}
