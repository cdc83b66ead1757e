/*
 * String constants that name camera kinds and can serve as the IDs CameraManage registers
 * controllers under.
 */
namespace SELBETO
{
    public class CameraCode
    {
        //相机
        public const string FPS_CAMERA = "FPSCAMERA";
        public const string FLY_CAMERA = "FLY_CAMERA";
        public const string ROTATE_CAMERA = "ROTATE_CAMERA";
        public const string VR_CAMERA = "VR_CAMERA";
    }
}
