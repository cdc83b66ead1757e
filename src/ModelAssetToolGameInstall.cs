/*
 * Anatomy installer that also registers a zip manager on Awake and a KeyRayCast as the RayCast,
 * which it polls every frame after the base Update.
 */
using SELBETO;

///<summary>
///PMPH解剖游戏安装器
///</summary>
public class ModelAssetToolGameInstall : AnatomyGameInstall
{
    RayCast rayCast;

    protected override void Awake()
    {
        base.Awake();

        SimpleContext.Regist<IZIP>(new AssetZipMgr());
    }

    protected override void RegistRayCast()
    {
        SimpleContext.Regist<RayCast>(new KeyRayCast());
        rayCast = SimpleContext.Get<RayCast>();
    }

    protected override void Update()
    {
        base.Update();
        rayCast.OnUpdate();
    }

}
