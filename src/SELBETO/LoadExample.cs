using UnityEngine;
using System.Collections;

namespace SELBETO
{
    /// <summary>
    /// 加载示例
    /// </summary>
    public class LoadExample : MonoBehaviour
    {

        #region UI控件
        public GameObject ProgressObject;
        #endregion

        void Awake()
        {

        }

        IEnumerator Start()
        {
            // ProgressObject must be assigned in the inspector. The two setup coroutines are
            // yielded in turn, so the manifest loads only after the config.
            ProgressObject.gameObject.SetActive(true);
            #region 初始化
            //初始化
            yield return StartCoroutine(ResMgr.Instance.LoadConfig("AssetBundleConfig.json"));
            //加载清单
            yield return StartCoroutine(ResMgr.Instance.LoadManifest());
            #endregion
            AudioManager.Instance.Initial("AudioConfig",20);
            AudioManager.Instance.PreloadAudioClip(
                "SFX_GameConfirmClicked",
                "SFX_GameRightChoice",
                "SFX_GameWrongChoice",
                "SFX_GameRoundStart",
                "SFX_GameRoundEnd",
                "SFX_GameFruitClicked");
            var au = AudioManager.Instance.PlaySound("SFX_GameConfirmClicked");
            ProgressObject.SetActive(false);
            yield return null;
        }

        void Update()
        {
            #region UnloadScene
            if (Input.GetKeyDown(KeyCode.Y))
            {
                AppFacade.ResManger.UnloadScene("Level02_Main");
            }
            #endregion
            #region LoadScene
            if (Input.GetKeyDown(KeyCode.I))
            {
                StartCoroutine(AppFacade.ResManger.LoadSceneAsyn("Level02_Main", UnityEngine.SceneManagement.LoadSceneMode.Additive));

            }
            #endregion
        }
        /// <summary>
        /// 进度回调
        /// </summary>
        /// <param name="_p"></param>
        public void OnProgress(float _p)
        {
            // Maps the 0 to 1 progress value directly onto the size of the first Scrollbar found
            // among the progress object's children.
            ProgressObject.GetComponentInChildren<UnityEngine.UI.Scrollbar>().size = _p;
        }
    }
}
