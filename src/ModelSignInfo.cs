/*
 * Generic base for clickable sign markers that tint every material of their spawned object on
 * selection. OnInit caches each renderer's materials and their original colors. OnClick does
 * nothing if the pointer is over UI. Otherwise it restores the previously selected sign,
 * highlights this one, records it as the selection, and dispatches an open-window event carrying
 * "ModelInfo" and this sign.
 */
using System.Collections.Generic;
using UnityEngine;
using SELBETO;
using SELBETO.UI;

public abstract class ModelSignInfo<T> : ModelSignInfoBase where T : ModelSignInfoBase
{
    /// <summary>
    /// Static fields of a generic class exist once per closed type, so each subclass T keeps its
    /// own current selection, separate from other sign types.
    /// </summary>
    public static T LastSignInfoObject;

    private Material highlightMat;
    protected Color highLightColor;
    /// <summary>
    /// normalColor[i] is the original color of materials[i]. Both lists grow together, so their
    /// indexes stay aligned, and DisplayNormal relies on that.
    /// </summary>
    protected List<Color> normalColor = new List<Color>();
    protected List<Material> materials = new List<Material>();
    protected Dictionary<string, Material[]> dicMaterials = new Dictionary<string, Material[]>();

    protected ModelSignInfo() { }

    #region 初始化
    public override void OnInit(Transform _parent, SignLabel _info)
    {
        base.OnInit(_parent, _info);

        // The highlight is blue at half alpha. Whether the alpha shows depends on the material's
        // shader.
        highLightColor = Color.blue;
        highLightColor.a = 0.5f;

        MeshRenderer[] mrs = signObject.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < mrs.Length; i++)
        {
            // Reading Renderer.materials gives this renderer its own material instances, so
            // tinting them leaves shared material assets unchanged.
            Material[] mats = mrs[i].materials;
            // Dictionary.Add throws ArgumentException if two child renderers sit on GameObjects
            // with the same name.
            dicMaterials.Add(mrs[i].gameObject.name, mats);

            for (int j = 0; j < mats.Length; j++)
            {
                materials.Add(mats[j]);
                normalColor.Add(mats[j].color);
            }
        }
    }

    #endregion

    public override void Dispose()
    {
        // This clears the shared selection for every sign of type T, whichever sign is currently
        // selected.
        LastSignInfoObject = null;
        normalColor = null;
        materials = null;
        dicMaterials = null;
        base.Dispose();
    }

    #region 触发事件
    public override void OnClick(object _eventData = null)
    {
        // A click that lands on UI is ignored, so clicks on panels above the scene do not select
        // signs.
        if (UIUtil.CheckUIRayCast())
        {
            return;
        }
        
        if (LastSignInfoObject != null)
        {
            LastSignInfoObject.DisplayNormal();
        }

        DisplayHighLight();
        // The cast goes through object because C# cannot convert this to T directly. It yields
        // null if this sign is not a T.
        LastSignInfoObject = (object)this as T;

        ManagerCenter.Dispatch(
            Consts.I_IVE_UI_EVENT, Consts.I_IVE_UI_EVENT_OPEN_WINDOW, 
            new MessageData<object,object>("ModelInfo", this));
    }

    #endregion

    #region 触发表现

    public override void OnUpdate()
    {

    }

    public override void DisplayHighLight()
    {

        for (int i = 0; i < materials.Count; i++)
        {
            materials[i].color = highLightColor;
        }
    }

    public override void DisplayNormal()
    {
        for (int i = 0; i < materials.Count; i++)
        {
            materials[i].color = normalColor[i];
        }
    }

    #endregion
}
