using HighlightingSystem;
using UnityEngine;

namespace SELBETO.CameraControl
{
public class CubeClicker : ObjectMouseEvent {
    /// <summary>
    /// The high color.
    /// </summary>
    public Color HighColor;

    /// <summary>
    /// The high lighter.
    /// </summary>
    private Highlighter highLighter;

    public GameObject Target;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        highLighter = gameObject.GetComponent<Highlighter>();
        // Adds a Highlighter only if the object lacks one, so an existing one keeps its settings.
        if (highLighter == null)
        {
            highLighter = gameObject.AddComponent<Highlighter>();
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        //激活相机  CameraTypeKey.CameraTypeBase 是相机的唯一标识符。一个相机类型。
        CameraManage.Instance.ActiveCamera(CameraTypeKey.CameraTypeBase);
    }

    /// <summary>
    /// Ons the click object.
    /// </summary>
    protected override void OnClickObject()
    {
        base.OnClickObject();
        // Dispatches message 9 with "-1" and the linked Target; listeners decide what to do.
        ManagerCenter.Dispatch(9, "-1", Target);
    }

    /// <summary>
    /// Ons the enter object.
    /// </summary>
    protected override void OnEnterObject()
    {
        base.OnEnterObject();
        // Highlight fades in and out over 0.05 s, matching the exit below.
        highLighter.ConstantOn(HighColor, 0.05f);
    }

    /// <summary>
    /// Ons the exit object.
    /// </summary>
    protected override void OnExitObject()
    {
        base.OnExitObject();
        highLighter.ConstantOff(0.05f);
    }
}
}
