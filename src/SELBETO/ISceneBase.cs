/*
 * A scene holds its controller, is set up by InitScene, opened by the OpenScene coroutine, updated
 * through OnUpdate and removed by UnloadScene.
 */
using System.Collections;

namespace SELBETO
{
    /// <summary>
    /// 场景接口，由SceneController创建和切换
    /// </summary>
    public interface ISceneBase
    {
        ISceneController SceneController { get; set; }

        void InitScene();

        IEnumerator OpenScene();

        void OnUpdate();

        void UnloadScene();
    }
}
