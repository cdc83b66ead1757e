/*
 * Holds shared UI styling values as bindable properties that views can observe: window and bar
 * background colours, three button-state colours and four button text sizes. The constructor sets
 * only the sizes, so the colours keep the default Color value, transparent black, until something
 * assigns them.
 */
using SELBETO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
    public class UIViewStyleViewModel : ViewModelBase
    {
        public BindableProperty<Color> WindowBgColor = new BindableProperty<Color>();

        public BindableProperty<Color> BarBgColor = new BindableProperty<Color>();

        public BindableProperty<Color> ButtonNormalColor = new BindableProperty<Color>();
        public BindableProperty<Color> ButtonHorverColor = new BindableProperty<Color>();
        public BindableProperty<Color> ButtonPressColor = new BindableProperty<Color>();

        public BindableProperty<int> ButtonTextBigSize = new BindableProperty<int>();
        public BindableProperty<int> ButtonTextMiddleSize = new BindableProperty<int>();
        public BindableProperty<int> ButtonTextSmallSize = new BindableProperty<int>();
        public BindableProperty<int> ButtonTextNormalSize = new BindableProperty<int>();

        public UIViewStyleViewModel()
        {
            // The normal size matches the middle size, at 18.
            ButtonTextBigSize.Value = 23;
            ButtonTextMiddleSize.Value = 18;
            ButtonTextSmallSize.Value = 14;
            ButtonTextNormalSize.Value = 18;
        }
    }
}
