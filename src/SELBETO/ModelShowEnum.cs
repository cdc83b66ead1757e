namespace SELBETO
{
    /// <summary>
    /// 模型显示类型，取 ModelType 的值（与 ModelShowerBase.modelType 比较）
    /// </summary>
    public static class ModelShowEnum
    {
        public const ModelType AllAnatomyModel = ModelType.AllAnatomyModel;
        public const ModelType MirrorView = ModelType.MirrorView;
        public const ModelType SkinView = ModelType.SkinView;
    }
}
