/*
 * Defines the camera event codes as string constants whose values match their own names. The class
 * carries a CodeClass attribute, and only CAM_MOVT_TO_TARGET and CAM_SET_TO_TARGET carry
 * CodeParameter attributes pairing each name with its value.
 */
namespace SELBETO
{
    [CodeClass("CameraEventCode", typeof(CameraEventCode))]
    public class CameraEventCode
    {
        [CodeParameter("CAM_MOVT_TO_TARGET", CameraEventCode.CAM_MOVT_TO_TARGET)]
        public const string CAM_MOVT_TO_TARGET = "CAM_MOVT_TO_TARGET";

        /// <summary>
        /// 设置相机到目标
        /// </summary>
        [CodeParameter("CAM_SET_TO_TARGET", CameraEventCode.CAM_SET_TO_TARGET)]
        public const string CAM_SET_TO_TARGET = "CAM_SET_TO_TARGET";
        /// <summary>
        /// The constants from here down carry no CodeParameter attribute.
        /// </summary>
        public const string CAM_ACTIVE_CAMERA = "CAM_ACTIVE_CAMERA";
        public const string CAM_RAY_ON_UI = "CAM_RAY_ON_UI";
        public const string CAM_LOCK = "CAM_LOCK";
        public const string CAM_UNLOCK = "CAM_UNLOCK";
        public const string CAM_INIT = "CAM_INIT";
        public const string CAM_EXCUTE = "CAM_EXCUTE";
        public const string CAM_CLEAR = "CAM_CLEAR";
        public const string CAM_LIGHT = "CAM_LIGHT";


    
    }
}
