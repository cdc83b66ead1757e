namespace SELBETO
{
    /// <summary>
    /// 命令接口: a step that can be done and undone.
    /// </summary>
    public interface IBaseCommand
    {
        void Excute();

        void Undo();
    }
}
