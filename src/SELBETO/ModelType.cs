/*
 * The member names are the config text: renaming one stops old configs from parsing, and
 * Enum.Parse without ignoreCase needs the exact casing, for example SinglePolygon.
 */
namespace SELBETO
{
    /// <summary>
    /// 模型类型，由模型包配置的 Type 字段解析（Enum.Parse）
    /// </summary>
    public enum ModelType
    {
        ANATOMY,
        ANIMATION,
        ANIMATION_SINGLE,
        SCENE,
        SINGLE,
        SINGLE_LIGHT,
        SINGLE_ANATOMY,
        MODEL,
        NOTE,
        ARCHECK,
        SinglePolygon,
        SinglePolygonCar,
        Device,
        Skeleton,
        Viscera,
        Muscle,
        /// <summary>
        /// ModelShowEnum exposes this and the next two members as constants.
        /// </summary>
        AllAnatomyModel,
        MirrorView,
        SkinView
    }
}
