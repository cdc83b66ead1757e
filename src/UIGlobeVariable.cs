using SELBETO;
using System.Collections.Generic;

/// <summary>
/// UI全局变量
/// </summary>
public class UIGlobeVariable
{
    /// <summary>
    /// 视频片文件夹路径
    /// </summary>
    public static string VideoPath;
    /// <summary>
    /// 右侧按钮集合
    /// </summary>
    public static List<ButtonAction> RightButtonActions = new List<ButtonAction>();
    /// <summary>
    /// 顶部按钮集合
    /// </summary>
    public static List<ButtonActionBase> TopBarActions = new List<ButtonActionBase>();
    /// <summary>
    /// 顶部模块名
    /// </summary>
    public static string TopBarModuleName;
    /// <summary>
    /// 全屏图片文件夹路径
    /// </summary>
    public static string HelpImagePath;
    /// <summary>
    /// 全屏视频文件夹路径
    /// </summary>
    public static string HelpVideoPath;
    /// <summary>
    /// 系统按钮集合
    /// </summary>
    public static List<ButtonActionBase> SystemButtonActions = new List<ButtonActionBase>();

    public UIGlobeVariable()
    {
        // Reassigns the static list on every instance construction, which drops any views'
        // references to the old list.
        RightButtonActions = new List<ButtonAction>();
    }

    /// <summary>
    /// 清空全局变量
    /// </summary>
    public static void Clear()
    {
        HelpImagePath = string.Empty;
        HelpVideoPath = string.Empty;
        VideoPath = string.Empty;
        TopBarModuleName = string.Empty;
        // Clear empties the lists in place, so views holding these same references, such as
        // RightToolBar, see them empty.
        RightButtonActions.Clear();
        TopBarActions.Clear();
        SystemButtonActions.Clear();
    }
}
