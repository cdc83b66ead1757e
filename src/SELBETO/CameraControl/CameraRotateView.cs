/*
 * Passes touch gestures to the camera controller on the same object. Awake fetches the ITouchEvent
 * and registers the controller in SimpleContext; Start then assigns the scale, rotate and move
 * callbacks, replacing any earlier ones. Each handler checks IsEnable first, and that getter also
 * stops rotation and panning when the controller is forbidden or locked, or when the pointer is
 * over UI.
 */
using UnityEngine;
using SELBETO.UI;
namespace SELBETO.CameraControl
{
    [RequireComponent(typeof(CameraRotateController))]
    /// <summary>
    /// 测试用，基础的相机输入调用，整个项目应该由更上层调用。
    /// </summary>
    public class CameraRotateView : MonoBehaviour
    {
        ITouchEvent touchEvent;

        Transform trans;
        /// <summary>
        /// The camera conctroller.
        /// </summary>
        ICameraController Controller;
        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            trans = transform;
            touchEvent = SimpleContext.Get<ITouchEvent>();
            Controller = GetComponent<ICameraController>();
            // Because this happens in Awake, the controller is already in SimpleContext when other
            // components fetch it from their Start.
            SimpleContext.Regist<ICameraController>(Controller);
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        void Start()
        {
            touchEvent.OnScaleAction = SetDistance;
            touchEvent.OnRotateAction = SetRotation;
            touchEvent.OnMoveAction = SetMoveOffset;
        }

        void SetDistance(float _dis)
        {
            if (!IsEnable)
                return;

            Controller.DealDistance = _dis;
        }

        void SetRotation(float _axisX, float _axisY)
        {
            if (!IsEnable)
            {
                // Zeroing the rotation input when disabled stops any rotation left over from the
                // last gesture.
                Controller.DealX = 0;
                Controller.DealY = 0;
                return;
            }
           
            Controller.DealX = _axisX;
            Controller.DealY = _axisY;
        }

        void SetMoveOffset(float _axisX, float _axisY)
        {
            if (!IsEnable)
            {
                Controller.MoveXYZ = Vector3.zero;
                return;
            }
            // The pan follows this camera's own right and up axes. Example: _axisX 10 gives 0.1
            // units along right, before the controller scales it again by distance × 0.001.
            Controller.MoveXYZ = 0.01f * (_axisX * trans.right + _axisY * trans.up);
        }

        bool IsEnable
        {
            get
            {
                // The getter has side effects: forbidden, locked or UI-covered states also zero
                // rotation and panning. The last two checks only return false, and any pan already
                // set keeps running.
                if (Controller.Forbidden)
                {
                    Controller.SetDealX(0);
                    Controller.SetDealY(0);
                    Controller.SetMoveXYZ(Vector3.zero);
                    return false;
                }

                if (Controller.LockCamera)
                {
                    Controller.SetDealX(0);
                    Controller.SetDealY(0);
                    Controller.SetMoveXYZ(Vector3.zero);
                    return false;
                }

                if (UIUtil.CheckUIRayCast())
                {
                    Controller.SetDealX(0);
                    Controller.SetDealY(0);
                    Controller.SetMoveXYZ(Vector3.zero);
                    return false;
                }

                if (!Controller.IsEnable)
                    return false;

                if (!Controller.IsEnableControl)
                    return false;


                return true;
            }
        }
    }
}
