/*
 * Stores one ITouchEvent in a static field, set through OnInit, as a shared touch source for the
 * app; Update only checks that field for null and does nothing else.
 */
using System;
using SELBETO;
using UnityEngine;

namespace SELBETO
{
/// <summary>
/// FP镜头的触摸事件处理类，由于两种手机的触摸事件和PC是有差异的，
/// 本类合并了所有触摸事件的处理方式
/// 外部只需要调用该类进行触摸事件的监听和处理
/// </summary>
[Obsolete]
public class InputManager : MonoSingleton<InputManager>
{

    public static ITouchEvent Touch;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_touch">触摸事件处理</param>
    public  void OnInit(ITouchEvent _touch)
    {
        Touch = _touch;
    }

    void Update()
    {
        if (null == Touch)
        {
            return;
        }
    }
}
}
