/*
 * Holds serializable records for user, asset and exam results, and RunApp, the startup component
 * that decides whether the app may run. Awake loads ProjectCheckInfo from Resources, builds
 * AppStart from its trimmed fields and builds a key string from the command-line arguments. Start
 * wires the quit panel and then calls Check. Check passes that key to AppStart.IsRunApp, which
 * fills the static _info. On success it loads SceneName; on failure it goes through
 * ApplicationQuit, which either quits at once or runs a countdown. Start then writes the user
 * name, or a greeting, onto the logo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SELBETO.APP;
using SELBETO;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

namespace SELBETO
{
    /// <summary>
    /// Serializable record pairing a user, teacher and course id with one AssetBaseInfo result.
    /// </summary>
    [System.Serializable]
    public class UserBehaviouriInfo
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string userName;
        /// <summary>
        /// 老师名
        /// </summary>
        public string teacherName;
        /// <summary>
        /// 课程ID
        /// </summary>
        public string calssID;

        public AssetBaseInfo assetBaseInfo;
    }

    /// <summary>
    /// Per-asset result summary, with its per-exam entries in testExaminationInfo.
    /// </summary>
    [System.Serializable]
    public class AssetBaseInfo
    {
        public string assetName;
        public string assetSubject;

        public float time;

        public int examCount;
        public int errorCount;
        public float errorRatio;
        public float totalScore;
        public float score;

        public long commitTime;

        public List<TestExaminationInfo> testExaminationInfo;
    }
    /// <summary>
    /// One exam item inside an AssetBaseInfo, with its error count, score and description texts.
    /// </summary>
    [System.Serializable]
    public class TestExaminationInfo
    {
        public int ID;
        public string examinationName;
        public int error;
        public float totalScore;
        public string examDescription;
        public string correctDescription;
        public string errorDescription;

        public float time;
    }
    /// <summary>
    /// Name, type and accumulated time for one asset.
    /// </summary>
    [System.Serializable]
    public class AssetStatistics
    {
        public string name;
        public string assetType;
        public long totalTime;
    }

    /// <summary>
    /// 项目启动入口
    /// </summary>
    public class RunApp : MonoBehaviour
    {
        public GameObject canvas;
        public bool isLogo = true;
        public bool isShowErrorWnd;
        /// <summary>
        /// Seconds already counted by OutTimeQuit. It is reset when the countdown starts and when
        /// the quit button is clicked.
        /// </summary>
        private int timeErrorWnd = 0;
        private Transform buttonQuit;
        private Transform logoImage;

        /// <summary>
        /// Static, so the value filled by IsRunApp stays readable after SceneManager.LoadScene
        /// replaces this scene.
        /// </summary>
        public static SELBETO.APP.ProjectInfo _info;
        public string SceneName;

        /// <summary>
        /// 项目启动工具
        /// </summary>
        AppStart appStart;
        private ProjectCheckInfo projectCheckInfo;
        private string modelFoldName;

        private void Awake()
        {
            if (canvas == null)
                canvas = GameObject.Find("Canvas");

            // Starts as null; string concatenation treats null as empty, so the first += just
            // yields the appended text.
            modelFoldName = null;

            projectCheckInfo = Resources.Load<ProjectCheckInfo>("ProjectCheckInfo");
            appStart = new AppStart(projectCheckInfo.privateKey.Trim(), projectCheckInfo.companyName.Trim(), projectCheckInfo.appName.Trim(), 0);

            string[] args = System.Environment.GetCommandLineArgs();
            // Appends every second argument from index 0, each followed by ':', and then the last
            // argument. For args ["x","a","b","c"]: i=0 gives "x:", i=2 gives "x:b:", and the
            // final append gives "x:b:c". For a single argument the loop is skipped and the result
            // is just args[0].
            for (int i = 0; i < args.Length - 1; i += 2)
            {
                string str = args[i] + ":";
                modelFoldName += str;
            }
            modelFoldName += args[args.Length - 1];
            Debug.Log(modelFoldName);
        }
        void Start()
        {
            if (canvas != null)
            {
                buttonQuit = canvas.transform.Find("ButtonQuit");
                if (buttonQuit != null)
                {
                    // Clicking the confirm button stops the countdown coroutine and quits
                    // immediately, instead of waiting out the timer.
                    buttonQuit.transform.Find("ButtonSure").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        Debug.Log("退出" + AppStart.error);
                        timeErrorWnd = 0;
                        StopAllCoroutines();
                        buttonQuit.gameObject.SetActive(false);
                        Application.Quit();
                    });
                    // The quit panel starts hidden and is only used by ApplicationQuit.
                    buttonQuit.gameObject.SetActive(false);
                }

                logoImage = canvas.transform.Find("Logo");
            }

            // Check runs before the logo text is set, because it fills _info.
            // SceneManager.LoadScene finishes in the next frame, so the rest of Start still runs
            // in this scene.
            Check();

            if (logoImage != null)
            {
                logoImage.gameObject.SetActive(isLogo);
                if (isLogo)
                {
                    var appLogo = logoImage.GetComponent<AppLogo>();
                    if (_info != null)
                    {
                        appLogo.content = _info.userName;
                    }
                    else
                    {
                        appLogo.content = "欢迎";
                    }

                    // Keeps the canvas, and with it the logo, alive across the scene load that
                    // Check started. This only happens when the logo is shown.
                    DontDestroyOnLoad(canvas);
                }
            }
        }
        /// <summary>
        /// 检测是否能够启动应用
        /// </summary>
        void Check()
        {
            // _info is filled by IsRunApp; the welcome text in Start reads it afterwards.
            if (appStart.IsRunApp(modelFoldName.Trim(), out _info))
            {
                // If IsRunApp succeeds but gives no info, neither a scene load nor a quit happens,
                // so the app stays on this scene.
                if (_info != null)
                {
                    Debug.Log("用户名：" + _info.appName
                        + " 课程名称：" + _info.modelName
                        + " 用户名：" + _info.userName
                        + " 老师名：" + _info.teacherUserName
                        + " 课堂名称：" + _info.calss);
                    if (!string.IsNullOrEmpty(SceneName))
                    {
                        Debug.Log("verify success");
                        SceneManager.LoadScene(SceneName);
                    }
                    else
                    {
                        Debug.Log(SceneName + "不存在该场景");
                        ApplicationQuit();
                    }
                }
                else
                {
                    Debug.Log("Check:info_AppData is null" + AppStart.error);
                }
            }
            else
            {
                Debug.Log("验证失败" + AppStart.error);
                ApplicationQuit();
            }
        }
        /// <summary>
        /// 应用中关闭应用
        /// </summary>
        void ApplicationQuit()
        {
            // Quits straight away when there is no quit panel or when the error window is turned
            // off. Otherwise it starts the timed countdown.
            if (buttonQuit == null || isShowErrorWnd == false)
            {
                Application.Quit();
            }
            else
            {
                Debug.Log("应用启动出错，需要退出工具");
                var coroutine = StartCoroutine(OutTimeQuit());
                buttonQuit.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Counts down from 90 to 1, updating the OutTime label once per second. It then shows a
        /// retry message, waits 5 more seconds and quits, for about 95 seconds in all.
        /// </summary>
        IEnumerator OutTimeQuit()
        {
            timeErrorWnd = 0;
            while (timeErrorWnd < 90)
            {
                int outTime = 90 - timeErrorWnd;
                // The label shows the remaining seconds: 90 when timeErrorWnd is 0, and 1 when it
                // is 89.
                buttonQuit.transform.Find("OutTime").GetComponent<Text>().text = "<color=#8A8621> </color>" + outTime + "秒再重试";
                yield return new WaitForSeconds(1);
                timeErrorWnd++;
            }
            buttonQuit.transform.Find("OutTime").GetComponent<Text>().text = "正在重试";

            Debug.Log("应用启动出错，需要退出工具重新启动");
            yield return new WaitForSeconds(5);

            buttonQuit.gameObject.SetActive(false);
            Application.Quit();
        }
    }
}
