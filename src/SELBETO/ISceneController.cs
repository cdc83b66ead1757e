namespace SELBETO
{
    /// <summary>
    /// 场景控制器接口
    /// </summary>
    public interface ISceneController
    {
        void LoadScene(string _sceneID);
    }
}
