using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 截屏工具类, 目前我们主要是通过全局的UI进行截屏操作来处理的
    /// </summary>
    public class ScreeShotUtil : MonoBehaviour
    {
        /// <summary>
        /// Unity creates MonoBehaviours itself, so keep Unity API calls out of this constructor.
        /// </summary>
        public ScreeShotUtil()
        {

        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
