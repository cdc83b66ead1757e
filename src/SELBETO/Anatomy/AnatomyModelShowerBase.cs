/*
 * Adds anatomy behaviour to a model shower. Each instance builds its own AnatomyOperation and
 * subscribes Reset to the AnatomyReset message, so a reset broadcast restores the stored camera
 * data. UnFreeze also subscribes Reset to Unfreezed, which AnatomyManager broadcasts right after
 * unfreezing a shower, so a shower brought to the front gets its camera reset. Freeze clears the
 * operation's command stack.
 */
using SELBETO.Anatomy.RuntimeGizmos;
using Loxodon.Framework.Commands;
using Loxodon.Framework.Contexts;
using Loxodon.Framework.ViewModels;
using NeoFPS;
using UnityEngine;
using UnityEngine.Events;
using Loxodon.Framework.Messaging;
using SELBETO;

namespace SELBETO.Anatomy
{
	/// <summary>
	/// 继承模型展示对象基类
	/// </summary>
	public class AnatomyModelShowerBase : ModelShowerBase
	{
		/// <summary>
		/// 虚拟阅片 操作器
		/// </summary>
		protected AnatomyOperation anatomyOperation;
		/// <summary>
		/// 消息中心 接口
		/// </summary>
		protected IMessenger messager;
		/// <summary>
		/// 相机控制 接口
		/// </summary>
		protected ICameraController cameraController;

		/// <summary>
		/// 初始化镜头数据
		/// </summary>
		protected CameraBasicData initCameraData;
		/// <summary>
		/// 继承模型展示对象基类的构造方法
		/// </summary>
		public AnatomyModelShowerBase()
		{
			// Services come from SimpleContext, so they must be registered before any shower is
			// constructed.
			anatomyOperation = new AnatomyOperation();
			messager = SimpleContext.Get<IMessenger>();
			cameraController = SimpleContext.Get<ICameraController>();
			//监听解剖重置信息
			messager.AddListener(AnatomyMessageType.AnatomyReset.ToString(), Reset);
		}
		/// <summary>
		/// 重置函数
		/// </summary>
		public virtual void Reset()
		{
			ResetCamera();
		}
		/// <summary>
		/// 重置相机
		/// </summary>
		public override void ResetCamera()
		{
			// initCameraData is not assigned in this class; while it is null, ResetCamera only
			// dispatches an error carrying Root and leaves the camera unchanged.
			if (initCameraData == null)
			{
				ManagerCenter.Dispatch((int)RuntimeHandlerMessageType.Err, RuntimeHandlerMessageType.Err.ToString(), new MessageData<object, object>("模型或遍历物体指的相机为空", Root));
				return;
			}
			cameraController.SetCameraData(initCameraData);
		}

		/// <summary>
		/// 单个模型关闭
		/// </summary>
		public override void Unload()
		{
			base.Unload();
			messager.RemoveListener(AnatomyMessageType.AnatomyReset.ToString(), Reset);
			messager.RemoveListener(AnatomyMessageType.Unfreezed.ToString(), Reset);
		}
		/// <summary>
		/// 冷冻--压后台
		/// </summary>
		public override void Freeze()
		{
			base.Freeze();
			messager.RemoveListener(AnatomyMessageType.Freezed.ToString(), Reset);
			anatomyOperation.cmdMgr.OnReset();
		}
		/// <summary>
		/// UnFreeze--压前台
		/// </summary>
		public override void UnFreeze()
		{
			base.UnFreeze();
			messager.AddListener(AnatomyMessageType.Unfreezed.ToString(), Reset);
		}
	}
}
