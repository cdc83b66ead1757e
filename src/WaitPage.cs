/*
 * Full-screen loading view whose text follows the Progress value of a shared ProgressViewModel
 * through a binding set up in InitView, while its Icon child spins each frame.
 */
using SELBETO.UI;
using UnityEngine;
using UnityEngine.UI;
using Loxodon.Framework.ViewModels;
using Loxodon.Framework.Binding;
using SELBETO;

[CustomUIClass("WaitPage", typeof(WaitPage))]
public class WaitPage : CommonUIBase
{
    private Text progressText;
    private Transform icon;

    ProgressViewModel progressViewModel;
    RectTransform rect;

    public WaitPage()
    {
        UIDisType.mUIViewType = UIViewType.Full;
        UIDisType.mUIViewMode = UIViewMode.Simple;
        UIDisType.mUIPierceType = UIPierceType.PierceLess;
        progressViewModel = SELBETO.ViewModelBinder.Get<ProgressViewModel>();
    }

    public override void InitView()
    {
        base.InitView();
        icon = UIObject.transform.FindChildByName("Icon");
        progressText = UIObject.GetComponentInChildren<Text>();

        //进度值绑定
        progressViewModel.Bind<float>("Progress", SetProgress);
        progressText.text = "Loading";
        rect = UIObject.GetComponent<RectTransform>();
        // Sets the top-right corner's pixel offset from its anchors.
        rect.offsetMax = new Vector2(128, -128);
    }

    private void LoginEvent()
    {

    }

    public override void Update()
    {
        base.Update();
        // Six degrees about Z per frame, so the spin speed depends on the frame rate.
        icon.transform.Rotate(0, 0, 6);
    }

    private void SetProgress(float _old, float _new)
    {
        if (progressText != null)
        {
            // Truncates rather than rounds: 0.456 becomes 45%, and 0.999 becomes 99%.
            progressText.text = ((int)(_new * 100)).ToString() + "%";
        }
    }

}
