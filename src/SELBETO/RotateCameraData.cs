/*
 * ScriptableObject asset, created from its Create menu entry, that holds rotation, zoom and
 * movement settings plus the basic camera data.
 */
using UnityEngine;
using System;
namespace SELBETO
{
    [Serializable]
    [CreateAssetMenu(menuName = "沙盘相机参数")]
    public class RotateCameraData : ScriptableObject
    {
        [SerializeField]
        public CameraBasicData BasicData;
        public bool AllowRotateSmooth;
        public float RotateSmoothSpeed;
        public float RotateSpeed;
        public float YMinLimit;
        public float YMaxLimit;
        public float MinDis;
        public float MaxDis;
        public bool AllowZoomSmooth;
        public float ZoomSmoothSpeed;
        public float ZoomSpeed;
        public bool AllowMove;
        public float MoveSpeed;

        /// <summary>
        /// Unity runs this constructor when it creates the asset, so these are the values a new
        /// asset starts with; values serialized on a saved asset replace them when it loads.
        /// Distance defaults to the range 20 to 300, and the Y limits to -30 to 80.
        /// </summary>
        public RotateCameraData()
        {
            AllowRotateSmooth = true;
            RotateSmoothSpeed = 8f;
            RotateSpeed = 0.5f;
            YMinLimit = -30.0f;
            YMaxLimit = 80.0f;
            MinDis = 20;
            MaxDis = 300;
            AllowZoomSmooth = false;
            ZoomSmoothSpeed = 3.0f;
            ZoomSpeed = 25;
            AllowMove = true;
            MoveSpeed = 1.0f;
        }
    }
}
