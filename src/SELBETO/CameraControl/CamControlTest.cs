using UnityEngine;

namespace SELBETO.CameraControl
{
    /// <summary>
    /// Cam control test.
    /// </summary>
    public class CamControlTest : MonoBehaviour
    {
        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            // Activates the base camera type at startup.
            CameraManage.Instance.ActiveCamera(CameraTypeKey.CameraTypeBase);
        }
    }
}
