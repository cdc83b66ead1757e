namespace SELBETO
{
    /// <summary>
    /// 场景加载完成回调
    /// </summary>
    public delegate void SceneLoadCompleted();
}
