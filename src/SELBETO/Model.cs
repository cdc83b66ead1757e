namespace SELBETO
{
    /// <summary>
    /// 模型事件名
    /// </summary>
    public static class Model
    {
        public const string Name = "Name";
    }
}
