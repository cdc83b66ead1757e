/*
 * Event area codes numbered 0 to 14 in order; Scene and SCENE, and ANATOMY and Anatomy, are
 * separate codes.
 */
namespace SELBETO
{
    /// <summary>
    /// 事件区域码，ManagerCenter 按它把事件派发到各模块
    /// 只有 UI、CAMERA、Node、Scene、OBJ、State 有对应的模块
    /// </summary>
    public enum AreaCode
    {
        UI,
        CAMERA,
        Node,
        Scene,
        OBJ,
        State,
        View,
        MaskScene,
        SCENE,
        ANATOMY,
        Anatomy,
        AtatomyScenes,
        CenterArea,
        INPUT,
        LOAD
    }
}
