using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// VR手射线交互器
    /// </summary>
    public class VRHandRay : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
