/*
 * A component that holds a name and an ID for a node added while labels are shown. Destroy removes
 * the whole game object it sits on.
 */
using UnityEngine;
namespace SELBETO
{
    /// <summary>
    /// 显示时添加的物体节点
    /// </summary>
    public class SignInfoMono : MonoBehaviour
    {
        string mID;
        public string Name;
        public string ID
        {
            get
            {
                return mID;
            }

            set
            {
                mID = value;
            }
        }

        public void Destroy()
        {
            Destroy(this.gameObject);
        }
        public void OnDestroy()
        {
            Destroy();
        }
    }
}
