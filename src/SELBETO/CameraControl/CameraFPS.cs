using UnityEngine;
using FD.Global;
using DG.Tweening;

namespace SELBETO.CameraControl
{
	/// <summary>
	/// 第一个游览模式，第一人称视角 
	/// 摄像机自由漫游（限制摄像机是在Y上面移动）
	/// </summary>
	public class CameraFPS : MonoBehaviour {}

}
