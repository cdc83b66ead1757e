/*
 * Describes a camera controller: the camera it drives, the Forbidden, LockCamera, IsEnable and
 * IsEnableControl switches, the DealX, DealY, DealDistance and MoveXYZ values with setter methods
 * for three of them, a move to a target object, and loading of a CameraBasicData.
 */
using UnityEngine;

namespace SELBETO
{
    /// <summary>
    /// 相机控制器接口
    /// </summary>
    public interface ICameraController
    {
        Camera CurrentCamera { get; }

        bool Forbidden { get; set; }

        bool LockCamera { get; set; }

        float DealX { get; set; }

        float DealY { get; set; }

        float DealDistance { get; set; }

        Vector3 MoveXYZ { get; set; }

        bool IsEnable { get; set; }

        bool IsEnableControl { get; set; }

        void SetDealX(float _value);

        void SetDealY(float _value);

        void SetMoveXYZ(Vector3 _value);

        /// <summary>
        /// 移动相机到目标点; callers may leave out the action.
        /// </summary>
        void MoveToTarget(GameObject _target, System.Action _action = null);

        void SetCameraData(CameraBasicData _data);
    }
}
