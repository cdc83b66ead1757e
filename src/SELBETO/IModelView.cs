using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 模型视图接口: a model part shown in the scene, found by ID.
    /// </summary>
    public interface IModelView
    {
        string ID { get; }

        Transform Trans { get; }

        bool State { get; }

        void Show();

        void Hide();

        void SetHighlight();

        void SetNoHighlight();

        void OnReset();

        void Dispose();
    }
}
