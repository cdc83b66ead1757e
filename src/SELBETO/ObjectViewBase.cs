/*
 * Base for view components that pass an event code and payload to SceneObjctManager.Excute through
 * Dispatch.
 */
using SELBETO;
using UnityEngine;

namespace SELBETO
{
        public abstract class ObjectViewBase : MonoBehaviour
        {
                public virtual void Dispatch(string eventCode, object message)
                {
                        SceneObjctManager.Instance.Excute(eventCode, message);
                }


        }
}
