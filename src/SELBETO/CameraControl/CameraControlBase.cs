using UnityEngine;
using FD.Global;

namespace SELBETO.CameraControl
{
	/// <summary>
	///  相机控制器的基类 
	/// </summary>
	public abstract class CameraControlBase : ControlBase<CameraManage> ,ICameraController
	{
        /// <summary>
        /// 当前相机组件
        /// </summary>
        /// <value>The current camera.</value>
        public Camera CurrentCamera { get { return GetComponent<Camera>(); } }

		/// <summary>
		/// 禁用输入的标记 
		/// </summary>
		protected bool mForbidden;
		/// <summary>
		/// 禁用
		/// </summary>
		public bool Forbidden { get { return mForbidden; } set { mForbidden = value; } }

		/// <summary>
		/// 相机是否被锁定（特定情况用） 
		/// </summary>
		protected bool mLockCamera;

		/// <summary>
		/// 相机锁定
		/// </summary>
		public bool LockCamera { 
			get { return mLockCamera; } 
			set { mLockCamera = value; } 
		}

        /// <summary>
        /// 相机的控制器X轴的变动值
        /// </summary>
        protected float mDealX;

        /// <summary>
        /// Each setter routes through a virtual Set hook that does nothing here, so the backing
        /// field stays unchanged unless a subclass stores it.
        /// </summary>
        public float DealX { get => mDealX; set => SetDealX(value); }
        /// <summary>
        /// 相机的控制器Y轴的变动值
        /// </summary>
        protected float mDealY;

        public float DealY { get => mDealY; set => SetDealY(value); }
        /// <summary>
        /// 相机跟控制器的直线距离(球形坐标系之中的半径)
        /// </summary>
        protected float mDealDistance;

        public float DealDistance { get => mDealDistance; set => SetDealDistance(value); }
        /// <summary>
        /// 相机上下左右平移的量
        /// </summary>
        protected Vector3 mMoveXYZ = Vector3.zero;

        public Vector3 MoveXYZ { get => mMoveXYZ; set => SetMoveXYZ(value); }
        /// <summary>
        /// 相机是否有效（升级相机使用）
        /// </summary>
        protected bool mIsEnable = false;
		/// <summary>
		/// IsEnable and IsEnableControl bypass SetEnable and change only the flags, leaving the
		/// camera and component state as they are.
		/// </summary>
		public bool IsEnable { get => mIsEnable; set => mIsEnable = value; }

		/// <summary>
		/// 相机是否可控（具体的控制器控制相机运动即为可控）
		/// </summary>
		protected bool mIsEnableControl = true;
		public bool IsEnableControl { get => mIsEnableControl; set => mIsEnableControl = value; }

        public virtual void InitCameraData(object _data) { }

        #region 接口实现
        public virtual void SetDealX(float _value) { }
        public virtual void SetDealY(float _value) { }
        public virtual void SetMoveXYZ(Vector3 _value) { }
        public virtual void SetDealDistance(float _value) { }
        #endregion
        /// <summary>
        /// Ties this controller to the CameraManage singleton for ControlBase.
        /// </summary>
        protected override CameraManage GetInstance()
		{
			return CameraManage.Instance;
		}
		 

		/// <summary>
		/// A subclass that declares its own Awake hides this one, and OnInit is then not called.
		/// </summary>
		private void Awake()
		{ 
			OnInit();
		}

		protected virtual void Regist()
		{
		} 

		/// <summary>
		/// 事件消息执行
		/// </summary>
		/// <param name="areaCode">Area code.</param>
		/// <param name="Message">Message.</param>
		public override void Excute(string areaCode, object Message)
		{

		} 

		/// <summary>
		/// 移动相机到目标点 
		/// </summary>
		/// <param name="_target">Target.</param>
		/// <param name="_action">Action.</param>
		public virtual void MoveToTarget(GameObject _target, System.Action _action)
		{ 
		}
        /// <summary>
        /// 同步数据
        /// </summary>
        /// <param name="_data"></param>
        public virtual void SetCameraData(CameraBasicData _data) { }
        /// <summary>
        /// 返回数据
        /// </summary>
        /// <returns></returns>
        public virtual CameraBasicData GetCameraData() { return null; }

        /// <summary>
        /// 锁住相机
        /// </summary>
        public virtual void Lock()
		{
            // Only sets the flag; subclasses must check mLockCamera themselves for it to stop any
            // movement.
            mLockCamera = true;
		}

		/// <summary>
		/// 解锁相机
		/// </summary>
		public virtual void Unlock()
		{
			mLockCamera = false;
		}

        /// <summary>
        /// 设置为初始状态
        /// </summary>
        public virtual void Reset() { }

        /// <summary>
        /// 设置目标点
        /// </summary>
        /// <param name="_target"></param>
        public virtual void SetToTarget(GameObject _target) { }

        /// <summary>
        /// 启用该相机类型
        /// </summary>
        /// <param name="_enable">If set to <c>true</c> enable.</param>
        public virtual void SetEnable(bool _enable)
		{
			// CurrentCamera calls GetComponent on each access and throws if no Camera is attached.
			CurrentCamera.enabled = _enable;
			mIsEnable = _enable;
			mIsEnableControl = _enable;
			// Disabling the component stops its Update calls, while SetEnable can still be called
			// from outside to turn it back on.
			this.enabled = _enable;
		}
        /// <summary>
        /// 用于外部传递相关参数
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_code"></param>
        public virtual void ExcuteMessage(string _code, object _data = null) { }

        /// <summary>
        /// 开关灯光
        /// </summary>
        /// <param name="_switch"></param>
        public virtual void SwitchCameraLight(bool _switch) { }

    }
}
