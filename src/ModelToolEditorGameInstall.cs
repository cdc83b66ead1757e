/*
 * Game installer for the model editor: it registers a zip asset manager and a KeyRayCast as the
 * RayCast, then updates that raycaster and the canvas scale every frame.
 */
using SELBETO;
using UnityEngine;

public class ModelToolEditorGameInstall : AnatomyGameInstall
{
    private RayCast rayCast;

    protected override void Awake()
    {
        base.Awake();
        SimpleContext.Regist<IZIP>(new AssetZipMgr());
    }

    protected override void RegistRayCast()
    {
        SimpleContext.Regist<RayCast>(new KeyRayCast());
        rayCast = SimpleContext.Get<RayCast>();

        Debug.Log("模型编辑当前射线是哪个模式：" + rayCast.GetType());
    }

    protected override void Update()
    {
        base.Update();
        //适应屏幕的缩放
        canvas.scaleFactor = Mathf.Clamp(Screen.height / 1080f, 0.8f, 2.4f);
        if (rayCast != null)
        {
            rayCast.OnUpdate();
        }
    }
}
