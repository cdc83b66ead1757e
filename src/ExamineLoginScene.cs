/*
 * Handles author login before model browsing. It loads the login bundles and wires the LoginPanel
 * button to EnterModelList. EnterModelList downloads the author's License.lc and decrypts it, then
 * checks its dealer field and usage time. On success the author id is saved and
 * AnatomyExamineScene is requested; on failure the panel shows an error. A listener is also kept
 * on LoadModelCompleted. It shows or hides the right-side UI button for the model that was loaded.
 */
using Loxodon.Framework.Binding;
using Loxodon.Framework.Binding.Builder;
using Loxodon.Framework.Commands;
using SELBETO;
using SELBETO.Anatomy;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;


[CustomSceneClass("ExamineLoginScene", typeof(ExamineLoginScene))]
public class ExamineLoginScene : PSceneBase
{
    LoginPanel loginPanel;

    protected string[] assetBundles;
    protected AnatomyViewModel anatomyViewModel;

    public ExamineLoginScene()
    {
        assetBundles = new string[] {
            "Zip" , "prefab", "Login"
        };

        anatomyViewModel = ViewModelBinder.Add<AnatomyViewModel>();
        //示教
        anatomyViewModel.LoadModelCompleted += ModelInfoUI;
        anatomyViewModel.RootPath = "http://192.168.1.65:8080/CAS_XRF_RES_TEST/";
    }

    public override void InitScene()
    {
        base.InitScene();
    }

    public override IEnumerator OpenScene()
    {
        QualitySettings.SetQualityLevel(1, true);

        this.ActiveProgressBar(false);

        yield return LoadBundles(assetBundles);

        this.ActiveProgressBar(false);

        ManagerCenter.Dispatch(AreaCode.View, (byte)ViewOrder.ShowView, "LoadMask");

        loginPanel = new LoginPanel();
        loginPanel.ButtonAction = EnterModelList;
    }

    void EnterModelList()
    {
        // An empty author id does nothing, with no error shown.
        if (!string.IsNullOrEmpty(anatomyViewModel.AuthorID))
        {
            // The check runs on the CoroutineManager singleton rather than on this scene.
            var result = MonoSingleton<CoroutineManager>.Instance.StartCoroutine(
                Check(
                          error =>
                          {
                              if (error == null)
                              {
                                  ManagerCenter.Dispatch(AreaCode.Scene, "OnSceneChange", "AnatomyExamineScene");
                              }
                              else
                              {
                                  loginPanel.SetError(error);
                              }
                          }
                    )

                );
        }
    }

    public override void UnloadScene()
    {
        loginPanel.Dispose();
        loginPanel = null;

    }

    public override void Dispose()
    {
        base.Dispose();
        anatomyViewModel.LoadModelCompleted -= ModelInfoUI;
    }

    IEnumerator Check(System.Action<string> action)
    {
        EncrypInfo encrypInfo = Resources.Load<EncrypInfo>("EncrypInfo");
        string pwd = encrypInfo.Password;
        // RootPath is expected to end with a separator, so the author folder is appended directly;
        // for example root "…/RES/" with author "A1" gives "…/RES/A1/License.lc".
        string path = Path.Combine(anatomyViewModel.RootPath, anatomyViewModel.AuthorID) + "/License.lc";
        Debug.Log("授权验证路径 " + path);
        WWW www = new WWW(path);
        yield return www;
        if (www.error == null)
        {
            byte[] bytes = www.bytes;
            // The file is decrypted twice with the same password: once as raw bytes, then again
            // after being read as UTF-8 text.
            bytes = EncryptUtil.DecryptByte(bytes, encrypInfo.Password);

            string str = EncryptUtil.Decrypt(Encoding.UTF8.GetString(bytes), pwd);
            // At least five ';'-separated fields are expected: index 1 is the usage time and index
            // 4 is the dealer. Fewer fields, or a count or flag that fails to parse, throws inside
            // the coroutine, and the callback is never invoked.
            string[] arr = str.Split(';');

            string s = arr[0];
            string time = arr[1];
            int count = int.Parse(arr[2]);
            bool expired = bool.Parse(arr[3]);
            string dealer = arr[4];
            Debug.Log(dealer);
            System.DateTime now = System.DateTime.Now;
            
            // The comparison is ordinal and case-sensitive. A valid license for another author is
            // rejected.
            if (!string.Equals(dealer, anatomyViewModel.AuthorID))
            {
                action?.Invoke("授权文件不匹配");
                yield break;
            }
            
            if (Lisence.CompareUseTime(now, time))
            {
                // The author id is stored only after both the dealer and time checks pass.
                PlayerPrefs.SetString("AnatomyAuthor", anatomyViewModel.AuthorID);
                action?.Invoke(null);
            }
            else
            {
                action?.Invoke("license 已经过期，请及时联系代理商");
                
                yield break;
            }
        }
        else
        {
            action?.Invoke("授权文件不存在");
        }
    }

    private void ModelInfoUI()
    {
        var loader = AnatomyManager.Instance.CurrentModelControl;
        Debug.Log("CurrentModelControl" + loader);
        if (loader != null)
        {
            Debug.Log("CurrentModelControl.BundleID" + loader.BundleID);
            // The button is enabled only for single-polygon, single-polygon-car and device models.
            // If no model control is present, the button is left as it is.
            if (loader.modelType == ModelType.SinglePolygon || loader.modelType == ModelType.SinglePolygonCar || loader.modelType == ModelType.Device)
            {
                Debug.Log(loader.modelType.ToString());
                anatomyViewModel.RightUIBtnActive(true);
            }
            else
            {
                anatomyViewModel.RightUIBtnActive(false);
            }   
        }
    }
}
