/*
 * Sets up the anatomy application's shared services: the resource loader, a messenger and a
 * RayCast instance. It also rescales the UI canvas to the screen height on every frame.
 */
using SELBETO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AnatomyGameInstall : GameInstallBase
{
    private RayCast rayCast;


    public CanvasScaler canvas;

    private float slider;

    /// <summary>
    /// Registers the RayCast on first access if Awake has not done so yet.
    /// </summary>
    protected RayCast RayCast
    {
        get
        {
            if(rayCast == null)
                RegistRayCast();
            return rayCast;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        RegistRayCast();
    }

    protected override void InstallResLoad()
    {
        ProgressViewModel pm = ViewModelBinder.Add<ProgressViewModel>();

        // The loader is registered before Initial is called, because Initial is reached through
        // the context lookup.
        SimpleContext.Regist<IResLoad>(MonoSingleton<LoxodonResManager>.Instance);
        SimpleContext.Get<IResLoad>().Initial();
        SimpleContext.Regist<IMessenger>(new Messenger());
    }

    // Use this for initialization
    void Start ()
    {

    }

    protected virtual void RegistRayCast()
    {
        SimpleContext.Regist(new RayCast());
        rayCast = SimpleContext.Get<RayCast>();
    }
    
    // Update is called once per frame
    protected override void Update ()
    {
        base.Update();

        // The scale follows screen height in 360-pixel steps, limited to 4–8. A height of 1080
        // gives 3, which is raised to 4; 2160 gives 6; 3240 gives 9, which is capped at 8.
        canvas.scaleFactor =Mathf.Clamp(Screen.height / 360.0f, 4, 8);
        
        if (rayCast != null)
        {
            rayCast.OnUpdate();
        }
    }


}
