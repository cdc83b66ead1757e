/*
 * Mobile login scene that keeps ExamineLoginScene's behaviour but points RootPath at the Zh_CN UI
 * extension package.
 */
using SELBETO;

[CustomSceneClass("ExamineLoginMobileScene", typeof(ExamineLoginMobileScene))]
public class ExamineLoginMobileScene : ExamineLoginScene
{
    public ExamineLoginMobileScene()
    {
        //这里用了底层代码
        string language = "Zh_CN";
        anatomyViewModel.RootPath = SELBETO.RDPath.UIExPackage + language;
    }
}
