namespace SELBETO
{
    /// <summary>
    /// 解剖模型视图接口: a model view that can also turn transparent and back.
    /// </summary>
    public interface IAnatomyModelView : IModelView
    {
        bool OpaqueState { get; }

        void SetOpaque();

        void SetTransparent();

        void Clear();
    }
}
