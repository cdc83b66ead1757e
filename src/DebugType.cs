using System;
using UnityEngine;


/// <summary>
/// Selects which category of debug information is shown.
/// </summary>
public enum DebugType//调试类型
{
    Console,//控制台打印
    Memory,//内存
    System,//系统信息
    Screen,//屏幕分辨率
    Quality,//画质设置
    Environment,//环境参数
}
