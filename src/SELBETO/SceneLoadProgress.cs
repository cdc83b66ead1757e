namespace SELBETO
{
    /// <summary>
    /// 场景加载进度回调（0-1）
    /// </summary>
    public delegate void SceneLoadProgress(float _progress);
}
