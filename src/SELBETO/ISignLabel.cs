using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 模型标签接口: one label shown on a model part.
    /// </summary>
    public interface ISignLabel
    {
        string ID { get; set; }

        void OnInit(Transform _parent, SignLabel _info);

        void OnUpdate();

        void Dispose();
    }
}
