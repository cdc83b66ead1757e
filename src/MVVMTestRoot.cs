/*
 * Test bootstrap that registers resource loading and UI services, opens MVVMTestWindow, and lets
 * the Q, W and E keys restyle it through the style view model.
 */
using UnityEngine;
using SELBETO;
using SELBETO.UI;
using Loxodon.Framework.Contexts;

public class MVVMTestRoot : MonoBehaviour
{
    private ApplicationContext appContext;
    private IUIManager uiManager;

    private void Awake()
    {
        appContext = Context.GetApplicationContext();

        // ResourceLoader is registered in both the application container and SimpleContext; each
        // registration has to come before GetService below.
        appContext.GetContainer().Register<IResLoad>(MonoSingleton<ResourceLoader>.Instance);
        SimpleContext.Regist<IResLoad>(MonoSingleton<ResourceLoader>.Instance);
        appContext.GetContainer().Register<IUIManager>(MonoSingleton<UIManager>.Instance);

        uiManager = appContext.GetService<IUIManager>();

        uiManager.Initialize("");
        uiManager.ShowUIView<MVVMTestWindow>();
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Setting these bindable values reaches the window's bindings, which recolor its
            // background and resize all its texts; Q, W and E pick sizes 10, 15 and 20.
            ViewModelBinder.Get<UIViewStyleViewModel>().WindowBgColor.Value = Color.gray;
            ViewModelBinder.Get<UIViewStyleViewModel>().ButtonTextMiddleSize.Value = 10;
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            ViewModelBinder.Get<UIViewStyleViewModel>().WindowBgColor.Value = Color.grey;
            ViewModelBinder.Get<UIViewStyleViewModel>().ButtonTextMiddleSize.Value = 15;
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            ViewModelBinder.Get<UIViewStyleViewModel>().WindowBgColor.Value = Color.yellow;
            ViewModelBinder.Get<UIViewStyleViewModel>().ButtonTextMiddleSize.Value = 20;
        }
    }
}
