/*
 * View model holding a bindable Name, starting as "123", and an observable list of button labels.
 */
using SELBETO;

public class MyTestViewModel : ViewModelBase
{
    public BindableProperty<string> Name = new BindableProperty<string>();
    public ObservableList<string> btnList = new ObservableList<string>();

    public MyTestViewModel()
    {
        Name.Value = "123";
    }
}
