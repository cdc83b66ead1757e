using UnityEngine;
using FD.Global;
using DG.Tweening;

namespace SELBETO.CameraControl
{
	/// <summary>
	/// 第二个游览模式，放飞视角 
	/// 摄像机飞行漫游（可自由调整摄像机X,Y轴的位置，和朝向（鼠标移动））
	/// </summary>
	public class CameraFLY : CameraFPS
	{

	}
}
