/*
 * Drives an orbit camera. This object is made a child of a new pivot: the pivot holds the position
 * and the yaw, and the child holds the pitch and sits the current distance behind the pivot. Input
 * methods and ExcuteMessage change only the target values mDealX, mDealY and mDealDistance. Apply
 * runs from Update and eases the current x, y and distance toward those targets each frame.
 * ToTarget instead tweens current and target values together to a pose that GetCameraData builds
 * from a target's colliders or its child camera, and it blocks input until four completion flags
 * are set. OnInit must run first, because it loads rcData and creates the pivot that the other
 * methods use.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SELBETO.CameraControl
{
    /// <summary>
    /// 相机相关操作，相机处理类，用于控制相机的旋转、缩放、移动
    /// </summary>
    public class CameraRotateController : CameraControlBase
    {
        /// <summary>
        /// 相机坐标系中，当前的XY轴角度
        /// </summary>
        protected float x;
        /// <summary>
        /// 相机坐标系中，当前的XY轴角度
        /// </summary>
        protected float y;
        /// <summary>
        /// 相机的移动偏移量
        /// </summary>
        protected Vector3 moveOffset;
        /// <summary>
        /// 当前的距离
        /// </summary>
        protected float distance;
        /// <summary>
        /// 聚焦距离
        /// </summary>
        protected float FocusDistance;
        /// <summary>
        /// 是否允许移动
        /// </summary>
        protected bool isMoveEnable;
        /// <summary>
        /// True from the start of ToTarget until TweenCompleted sees all four flags set; while
        /// true, the SetDeal and SetMoveXYZ input methods return without changing anything.
        /// </summary>
        private bool isMovingToTarget;
        private RotateCameraData rcData;
        private Transform trans;
        private Transform parentTrans;
        /// <summary>
        /// Scratch array that GetCentroid and GetChildrenMaxBoundSize both overwrite; it holds only
        /// the colliders of the most recent target.
        /// </summary>
        private Collider[] _meshs;
        /// <summary>
        /// Flags for ToTarget's tweens: t1 is the distance, t2 the yaw, t3 the pitch and t4 the
        /// pivot move. The callback runs once all four are true.
        /// </summary>
        private bool t1Completed;
        private bool t2Completed;
        private bool t3Completed;
        private bool t4Completed;
        /// <summary>
        /// Reused buffer of collider bound centres, cleared before each centroid calculation to
        /// avoid allocating a new list.
        /// </summary>
        private List<Vector3> _vecs = new List<Vector3>();

        public override void OnInit()
        {
            // The order matters: the rotate data must be loaded and the pivot created before the
            // angle and distance fields are read or the pivot is positioned.
            trans = transform;
            Regist();
            rcData = Resources.Load<RotateCameraData>("Data/CameraData");
            var go = new GameObject("CameraParent");
            parentTrans = go.transform;
            trans.parent = parentTrans;
            // x is the yaw and y the pitch, so they read InitAngle.y and InitAngle.x in crossed
            // order; current and target values start equal so Apply has nothing to ease on the
            // first frame.
            x = mDealX = rcData.BasicData.InitAngle.y;
            y = mDealY = rcData.BasicData.InitAngle.x;
            distance = mDealDistance = rcData.BasicData.InitDis;
            trans.parent.position = Vector3.zero;
            // The pivot, which now carries this camera, is placed under the object that
            // GetInstance() returns; its position was set to the origin before this.
            parentTrans.SetParent(GetInstance().transform);
        }

        public override void InitCameraData(object _data)
        {
            Debug.Log("重设相机数据：" + _data);
            // _data must be a RotateCameraData; any other type casts to null and the reads below
            // throw NullReferenceException.
            rcData = _data as RotateCameraData;
            x = mDealX = rcData.BasicData.InitAngle.y;
            y = mDealY = rcData.BasicData.InitAngle.x;
            distance = mDealDistance = rcData.BasicData.InitDis;
            parentTrans.position = rcData.BasicData.Position;
        }

        /// <summary>
        /// 相机注册
        /// </summary>
        protected override void Regist()
        {
            GetInstance().RegistCamera(CameraTypeKey.CameraTypeBase, this);
        }

        public override void SetEnable(bool _enable)
        {
            base.SetEnable(_enable);
            // Deactivating the pivot also deactivates this camera under it, so Update stops as
            // well.
            transform.parent.gameObject.SetActive(_enable);
        }

        public override void MoveToTarget(GameObject _target, Action _action = null)
        {
            // Stores the target's bound size, raised to rcData.MinDis when smaller, in
            // FocusDistance, then tweens toward the pose that GetCameraData derives for the
            // target.
            FocusDistance = GetChildrenMaxBoundSize(_target.transform);
            FocusDistance = FocusDistance > rcData.MinDis ? FocusDistance : rcData.MinDis;
            ToTarget(_target.transform, _action);
        }

        public void FocusToTarget(GameObject _target, Action _action = null)
        {
            // Does the same as MoveToTarget.
            FocusDistance = GetChildrenMaxBoundSize(_target.transform);
            FocusDistance = FocusDistance > rcData.MinDis ? FocusDistance : rcData.MinDis;
            ToTarget(_target.transform, _action);
        }

        public override void SetToTarget(GameObject _target)
        {
            // Jumps with no tween: current and target values are set together, so Apply's
            // smoothing has no gap to close and the view changes in one frame.
            CameraBasicData data = GetCameraData(_target.transform);
            distance = mDealDistance = data.InitDis;
            Debug.Log(data.InitAngle);
            // A target with its own camera gives (yaw, pitch); any other gives the current
            // (pitch, yaw), the order DORotate takes.
            var hasCam = _target.GetComponentInChildren<Camera>() != null;
            x = mDealX = hasCam ? data.InitAngle.x : data.InitAngle.y;
            y = mDealY = hasCam ? data.InitAngle.y : data.InitAngle.x;
            transform.parent.position = data.Position;
        }

        public override void SwitchCameraLight(bool _switch)
        {
            // Includes any Light on this object itself as well as on its children.
            var cameraLights = GetComponentsInChildren<Light>();
            for (int i = 0; i < cameraLights.Length; i++)
            {
                cameraLights[i].enabled = _switch;
            }
        }

        public override void ExcuteMessage(string _code, object _data = null)
        {
            switch (_code)
            {
                // Each case tweens only the targets over 0.5 s, and Apply then eases the view
                // after them. Inside the setters x is the tween's value, not the field x.
                // NextState, Update, GridModel, SelectModel and FocusDistance all aim for yaw 0
                // and pitch 45; SceneModel aims for 0 and 0. A code not listed here does nothing.
                case "NextState":
                    var tx = DOTween.To(() =>
                    {
                        return mDealX;
                    }, (x) =>
                    {
                        mDealX = x;
                    }, 0, 0.5f);
                    var ty = DOTween.To(() =>
                    {
                        return mDealY;
                    }, (x) =>
                    {
                        mDealY = x;
                    }, 45, 0.5f);
                    break;
                case "Update":
                    DOTween.To(() =>
                    {
                        return mDealX;
                    }, (x) =>
                    {
                        mDealX = x;
                    }, 0, 0.5f);
                    var uy = DOTween.To(() =>
                    {
                        return mDealY;
                    }, (x) =>
                    {
                        mDealY = x;
                    }, 45, 0.5f);
                    break;
                case "SceneModel":
                    var am = DOTween.To(() =>
                    {
                        return mDealX;
                    }, (x) =>
                    {
                        mDealX = x;
                    }, 0, 0.5f);
                    DOTween.To(() =>
                    {
                        return mDealY;
                    }, (x) =>
                    {
                        mDealY = x;
                    }, 0, 0.5f);
                    break;
                case "GridModel":
                    var bm = DOTween.To(() =>
                    {
                        return mDealX;
                    }, (x) =>
                    {
                        mDealX = x;
                    }, 0, 0.5f);
                    DOTween.To(() =>
                    {
                        return mDealY;
                    }, (x) =>
                    {
                        mDealY = x;
                    }, 45, 0.5f);
                    break;
                case "SelectModel":
                    var bs = DOTween.To(() =>
                    {
                        return mDealX;
                    }, (x) =>
                    {
                        mDealX = x;
                    }, 0, 0.5f);
                    DOTween.To(() =>
                    {
                        return mDealY;
                    }, (x) =>
                    {
                        mDealY = x;
                    }, 45, 0.5f);
                    break;
                case "FocusDistance":
                    var c = DOTween.To(() =>
                    {
                        return mDealX;
                    }, (x) =>
                    {
                        mDealX = x;
                    }, 0, 0.5f);
                    DOTween.To(() =>
                    {
                        return mDealY;
                    }, (x) =>
                    {
                        mDealY = x;
                    }, 45, 0.5f);
                   break;
                // Returns to the initial angles and moves the pivot to the origin; the distance
                // becomes the bound size of the passed GameObject, or InitDis when _data is not a
                // GameObject.
                case "NextPosition":
                    GameObject target = _data as GameObject;
                    float f = rcData.BasicData.InitDis;
                    if (target != null)
                    {
                        f = GetChildrenMaxBoundSize(target.transform);
                    }

                    var tx2 = DOTween.To(() =>
                    {
                        return mDealX;
                    }, (x) =>
                    {
                        mDealX = x;
                    }, rcData.BasicData.InitAngle.y, 0.5f);
                    DOTween.To(() =>
                    {
                        return mDealY;
                    }, (x) =>
                    {
                        mDealY = x;
                    }, rcData.BasicData.InitAngle.x, 0.5f);
                    DOTween.To(() =>
                    {
                        return mDealDistance;
                    }, (x) =>
                    {
                        mDealDistance = x;
                    }, f, 0.5f);

                    var t = parentTrans.DOMove(Vector3.zero, 0.5f);
                    break;
                // Same goal as NextPosition, but it is set at once with no tween; only the target
                // angles and distance change, so Apply's smoothing still eases toward them when it
                // is on.
                case "ExamListMode":
                    mDealX = rcData.BasicData.InitAngle.y;
                    mDealY = rcData.BasicData.InitAngle.x;
                    target = _data as GameObject;
                    if (target != null)
                    {                     
                        mDealDistance = GetChildrenMaxBoundSize(target.transform);
                    }
                    else
                    {

                        mDealDistance = rcData.BasicData.InitDis;
                    }
                    parentTrans.position = Vector3.zero;
                    break;
            }
        }

        void Update()
        {
            if (mForbidden) return;
            // Runs every frame; mForbidden skips the whole update, including the pan that
            // moveOffset applies.
            Apply();
        }

        /// <summary>
        /// 应用相机推拉远近
        /// </summary>
        void Apply()
        {
            if (!mIsEnable) return;
            if (!mIsEnableControl) return;
            //生成实际的Vecotr3
            parentTrans.Translate(moveOffset, Space.World);
            ///x和y值
            if (rcData.AllowRotateSmooth)
            {
                // Frame-rate-scaled Lerp: with RotateSmoothSpeed 5 and deltaTime 0.02, t is 0.1,
                // so each frame closes 10% of the remaining gap. Angles are lerped as plain
                // numbers, with no wrap at 360.
                x = Mathf.Lerp(x, mDealX, Time.deltaTime * rcData.RotateSmoothSpeed);
                y = Mathf.Lerp(y, mDealY, Time.deltaTime * rcData.RotateSmoothSpeed);
            }
            else
            {
                x = mDealX;
                y = mDealY;
            }
            //距离
            if (rcData.AllowZoomSmooth)
            {
                distance = Mathf.Lerp(distance, mDealDistance, Time.deltaTime * rcData.ZoomSmoothSpeed);
            }
            else
            {
                distance = mDealDistance;
            }
            ///计算最终的位置
            Quaternion rotation = Quaternion.Euler(y, 0, 0);
            // The camera sits distance units behind the pivot along its own pitched forward axis,
            // so it always faces the pivot's origin; the pivot's yaw then swings it round.
            Vector3 localPosition = rotation * new Vector3(0.0f, 0.0f, -distance) + Vector3.zero;
            trans.localRotation = rotation;
            trans.localPosition = localPosition;
            ///将相机移动旋转到目标角度上
            parentTrans.rotation = Quaternion.Euler(0, x, 0);
        }

        //设置相机基于某模型的最大直径大小
        private float GetChildrenMaxBoundSize(Transform _target)
        {
            // A target with a child camera gives the default distance, and so does a target
            // without colliders. Otherwise the result is twice the largest distance from any
            // collider's bounds.max corner to the centroid of the bound centres. Example: one
            // collider centred at the origin with extents (1,1,1) gives a corner distance of √3 ≈
            // 1.73, so 3.46 is returned.
            if (_target.GetComponentInChildren<Camera>() != null) return rcData.BasicData.InitDis;
            float dis = 0;
            Vector3 centroid = GetCentroid(_target);
            //获取子物体bound半径
            _meshs = _target.GetComponentsInChildren<Collider>();
            if (_meshs.Length == 0) return rcData.BasicData.InitDis;
            for (int i = 0; i < _meshs.Length; i++)
            {
                var d = Vector3.Distance(_meshs[i].bounds.max, centroid);
                if (dis < d)
                {
                    dis = d;
                }
            }

            return dis * 2;
        }

        /// <summary>
        /// 获取Vector3中最大的数
        /// </summary>
        private float GetMaxVector3Value(Vector3 _v)
        {
            // The 0 sets a floor, so a vector with all-negative parts, such as (-1,-2,-3), returns
            // 0.
            return Math.Max(Math.Max(Math.Max(0, _v.x), _v.y), _v.z);
        }

        /// <summary>
        /// 获取质心
        /// </summary>
        private Vector3 GetCentroid(Transform _trans)
        {
            _meshs = _trans.GetComponentsInChildren<Collider>();
            // With no colliders, the target's own position serves as the centroid; this also stops
            // the array overload from dividing by zero.
            if (_meshs.Length == 0)
            {
                return _trans.position;
            }
            _vecs.Clear();
            for (int i = 0; i < _meshs.Length; i++)
            {
                _vecs.Add(_meshs[i].bounds.center);
            }
            return GetCentroid(_vecs.ToArray());
        }


        private Vector3 GetCentroid(Vector3[] points)
        {
            float x = 0, y = 0, z = 0;
            for (int i = 0; i < points.Length; i++)
            {
                x += points[i].x;
                y += points[i].y;
                z += points[i].z;
            }
            // This is the plain mean of the points; callers pass at least one point, since an
            // empty array would produce NaN.
            return new Vector3(x / points.Length, y / points.Length, z / points.Length);
        }

        /// <summary>
        /// 获取相机数据信息
        /// </summary>
        private CameraBasicData GetCameraData(Transform _target)
        {
            CameraBasicData data = new CameraBasicData();
            // For a target with a camera in it, child 0 is read as the camera holder, so the
            // target must have at least one child. The pose copies that holder's angles and its
            // distance from the target.
            if (_target.GetComponentInChildren<Camera>() != null)
            {
                var euler = _target.GetChild(0).localEulerAngles;
                var _x = euler.x;
                // Euler angles come in the range [0,360). Values above 180 are turned into
                // negatives, so 350 becomes -10, and the tween then goes the short way to an angle
                // near 0.
                if (_x < 360 && _x > 180)
                {
                    _x = _x - 360;
                }

                var _y = euler.y;
                if (_y < 360)
                {
                    if (_y > 180)
                    {
                        _y = _y - 360;
                    }
                }


                data.InitAngle = new Vector3(_y, _x, 0);
                data.InitDis = Vector3.Distance(_target.position, _target.GetChild(0).position);
                data.Position = _target.position;
            }
            else
            {
                // For a target without a camera, the current pitch and pivot yaw are kept; only
                // the distance (the bound size) and the position (the collider centroid) change.
                var euler = trans.localEulerAngles;
                var _x = euler.x;
                if (_x < 360)
                {
                    if (_x > 180)
                    {
                        _x = _x - 360;
                    }
                }
                var _y = parentTrans.localEulerAngles.y;
                if (_y < 360 && _y > 180)
                {
                    _y = _y - 360;
                }

                // Stored as (pitch, yaw), the order DORotate takes; SetToTarget reads it so.
                data.InitAngle = new Vector3(_x, _y, 0);
                data.InitDis = GetChildrenMaxBoundSize(_target.transform);
                data.Position = GetCentroid(_target);
            }
            return data;
        }

        private void ToTarget(Transform _target, Action _action = null)
        {
            isMovingToTarget = true;
            var data = GetCameraData(_target);
            // This passes the same camera test that GetCameraData used, so the angles are read in
            // the order that GetCameraData wrote them.
            var hasCam = _target.GetComponentInChildren<Camera>() != null;
            ToTarget(data, hasCam, _action);
        }

        private void ToTarget(CameraBasicData _data, bool _hasCam, Action _action = null)
        {
            t1Completed = false;
            t2Completed = false;
            t3Completed = false;
            t4Completed = false;
            //
            var d1 = Mathf.Abs(_data.InitDis - distance) * 0.1f;
            d1 = Mathf.Clamp(d1, 0.2f, 1);

            var d1x = Mathf.Abs(_data.InitAngle.x - x) * 0.1f;
            d1x = Mathf.Clamp(d1x, 0.2f, 1);

            var d1y = Mathf.Abs(_data.InitAngle.y - y) * 0.1f;
            d1y = Mathf.Clamp(d1y, 0.2f, 1);

            var d2 = Vector3.Distance(_data.Position, parentTrans.position) * 0.1f;
            d2 = Mathf.Clamp(d2, 0.2f, 1);

            var duration = 0.2f;
            duration = Mathf.Max(duration, d1);
            duration = Mathf.Max(duration, d1x);
            duration = Mathf.Max(duration, d1y);
            duration = Mathf.Max(duration, d2);
            //
            var t2 = DOVirtual.Float(distance, _data.InitDis, duration, (t) =>
            {
                // The callback runs on every tween update and writes both the current and target
                // fields, so Apply does not pull the value back toward an old target; it also sets
                // this tween's completion flag.
                distance = mDealDistance = t;
                t1Completed = true;
                TweenCompleted(_action);

            }).SetEase(Ease.OutSine);
            if (_hasCam)
            {
                var t3 = DOVirtual.Float(x, _data.InitAngle.x, duration, (t) =>
                {
                    x = mDealX = t;
                    t2Completed = true;
                    TweenCompleted(_action);
                }).SetEase(Ease.OutSine);
                var t4 = DOVirtual.Float(y, _data.InitAngle.y, duration, (t) =>
                {
                    y = mDealY = t;
                    t3Completed = true;
                    TweenCompleted(_action);
                }).SetEase(Ease.OutSine);
            }
            else
            {
                // Without a camera, DORotate turns this object's own transform to (pitch, yaw, 0)
                // and leaves x, y, mDealX and mDealY unchanged; on completion it sets both angle
                // flags.
                var t3 = trans.DORotate(_data.InitAngle, duration).OnComplete(() =>
                {
                    t2Completed = true;
                    t3Completed = true;
                    TweenCompleted(_action);
                }).SetEase(Ease.OutSine);
            }
            var t1 = parentTrans.DOMove(_data.Position, duration).OnComplete(() =>
             {
                 // The exact end position is written again on completion before the flag is set.
                 parentTrans.position = _data.Position;
                 t4Completed = true;
                 TweenCompleted(_action);
             }).SetEase(Ease.OutSine);
        }

        private void TweenCompleted(Action _action)
        {
            // The callback runs and input is unblocked only when all four flags are true;
            // isMovingToTarget is cleared even when _action is null.
            if (t1Completed && t2Completed)
            {
                if (t3Completed && t4Completed)
                {
                    if (_action != null)
                        _action();
                    isMovingToTarget = false;
                }
            }
        }

        /// <summary>
        /// 设置相机距离
        /// </summary>
        public override void SetDealDistance(float _value)
        {
            if (isMovingToTarget) return;
            // The step scales with the camera's local offset, whose length is the current
            // distance, so zooming is finer up close. Example: value 1, ZoomSpeed 10 and distance
            // 20 give 1·10·0.02·20·0.05 = 0.2. A positive value moves the camera closer.
            mDealDistance -= _value * rcData.ZoomSpeed * 0.02f * Vector3.Distance(Vector3.zero, trans.localPosition) * 0.05f;
            mDealDistance = Mathf.Clamp(mDealDistance, rcData.MinDis, rcData.MaxDis);
        }

        /// <summary>
        /// 设置相机的X偏移量
        /// </summary>
        public override void SetDealX(float _value)
        {
            if (isMovingToTarget) return;
            // The yaw target is left without limits, while the pitch target below is limited to
            // YMinLimit and YMaxLimit.
            mDealX += _value * 0.02f * rcData.RotateSpeed;
        }

        /// <summary>
        /// 设置相机的Y偏移量
        /// </summary>
        public override void SetDealY(float _value)
        {
            if (isMovingToTarget) return;
            mDealY -= _value * 0.02f * rcData.RotateSpeed;
            mDealY = Util.ClampAngle(mDealY, rcData.YMinLimit, rcData.YMaxLimit);
        }

        /// <summary>
        /// 设置相机移动偏移量
        /// </summary>
        public override void SetMoveXYZ(Vector3 _value)
        {
            if (isMovingToTarget) return;
            // The pan amount scales with the distance, so a given gesture covers more ground when
            // zoomed out; Apply applies it every frame.
            moveOffset = _value * distance * 0.001f;
        }

        /// <summary>
        /// 设置相机数据
        /// </summary>
        public override void SetCameraData(CameraBasicData _data)
        {
            // The angles come as (yaw, pitch), as GetCameraData records them, and are tweened
            // into x and y, which Apply turns the camera by.
            ToTarget(_data, true);
        }

        /// <summary>
        /// 获取相机的参数。
        /// </summary>
        /// <returns>The camera data.</returns>
        public override CameraBasicData GetCameraData()
        {
            // x is the current yaw and y the pitch, passed in the same order in which
            // SetCameraData tweens them, so this snapshot can be given back to it.
            CameraBasicData data = new CameraBasicData()
            {
                Position = parentTrans.position,
            };
            data.SetAngle(x, y, 0);
            data.InitDis = distance;
            return data;
        }
    }
}
