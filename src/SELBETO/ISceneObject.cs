using UnityEngine;

namespace SELBETO
{
        /// <summary>
        /// 场景对象接口: an object registered in SceneObjctManager under its ObjectID.
        /// </summary>
        public interface ISceneObject
        {
                string ObjectID { get; set; }

                GameObject GetGameObject();
        }
}
