/*
 * Leaf node that does no tweening itself: it sends a message through ManagerCenter on the
 * node-interface channel. The message is keyed by objectControlBaseName plus the tween state name
 * and carries the target name, the ease as an int and the duration. With IsWait a callback is
 * appended and the node stays Executing until the receiver calls it; otherwise it succeeds at
 * once. OnStop sends the matching stop key.
 */
using DG.Tweening;
using System;
using UnityEngine;


namespace SELBETO.Flow
{
	/// <summary>
	/// 移动物体，改变Transform属性，对物体的动态变化控制
	/// PS：应该是PlayAnimation动画节点类的补充节点类
	/// </summary>
	[NodeClass("DoTransform", NodeClassAttribute.NodeType.Leaf)]
	public class DoTransform : ActionNode
	{
		[SerializeField]
		public enum TweenState
		{
			//DOTween的运动形态
			_DOTWEEN_START = 0,
			_DOTWEEN = 1,
            _DOTWEEN_STOP = 2,
		};
		//从读取xml文件中得到
		[SerializeField]
		public string gameControllerTargetName; //操作目标对象,GameController.cs中对应的变量字段
        [SerializeField]
        public string objectControlBaseName; //GameController.cs中管理的物体名称，物体的GameObject和Transform变化都会由GameController.cs来控制
		[SerializeField]
		public TweenState tweenState = TweenState._DOTWEEN; //要执行的状态形态
		//从具体的节点代码得到，如果从xml得到的话，那么每次获取数值后，要在运行时进行强制类型转换，会影响效率
		[NodeParameter("EaseType")]
		public DG.Tweening.Ease EaseType = Ease.InOutSine; //动画运行类型
		[NodeParameter("Duration")]
		public float Duration = 2; //一帧持续时间

		public override void OnEnter()
		{
			base.OnEnter();
			if (string.IsNullOrEmpty(objectControlBaseName) || string.IsNullOrEmpty(gameControllerTargetName))
			{
				Debug.LogWarning("请输入objectControlBaseName和gameControllerTargetName");
				// Returning here sends no message and leaves nodeState as Tick set it.
				return;
			}
			//对象控制所在的xml文件必须初始化，不然无法获取到数据
			if (IsWait)
			{
				// A local Action that happens to share the OnReset method's name; it is the
				// completion callback the receiver invokes.
				Action OnReset=null;
                OnReset = () =>
                {
                    nodeState = NodeState.Success;
                };
				// With objectControlBaseName "Door" and tweenState _DOTWEEN, the key becomes
				// "Door_DOTWEEN".
				ManagerCenter.Dispatch((int)InterfaceClassTool.EnumInterfaceClass.NodeInterface, objectControlBaseName + tweenState.ToString(), new MessageData<string, int, float, System.Action>(gameControllerTargetName, (int)EaseType, Duration, OnReset));
			}
			else
			{
				nodeState = NodeState.Success;
				ManagerCenter.Dispatch((int)InterfaceClassTool.EnumInterfaceClass.NodeInterface, objectControlBaseName + tweenState.ToString(), new MessageData<string, int, float>(gameControllerTargetName, (int)EaseType, Duration));
			}
		}

		public override NodeState OnRun()
		{
			return nodeState;
		}

		public override void OnStop()
		{
			base.OnStop();
			isOnEnter = isOnRun = isOnExit = false;
            // The literal suffix matches the _DOTWEEN_STOP enum name, and the message carries no
            // data.
            ManagerCenter.Dispatch((int)InterfaceClassTool.EnumInterfaceClass.NodeInterface, objectControlBaseName + "_DOTWEEN_STOP", null);
		}
	}
}
