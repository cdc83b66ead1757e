/*
 * VR panel base that plays show and hide animations through an InterfaceAnimManager on the panel
 * when one exists, and falls back to plain activation otherwise. InitView must run first so the
 * animator is found. Hiding dispatches PLAY_AUDIO before anything else. Data strings of the form
 * "name#anchor" are split: the name is read as a StreamingAssets file, parsed as JSON in the
 * generic overload, and the anchor names a child of the scene's Canvas whose position and rotation
 * the panel copies.
 */
using UnityEngine;
using System;

namespace SELBETO.UI
{
    /// <summary>
    /// 虚拟现實UI動畫視圖基類
    /// </summary>
    public class VRUIAnimBaseView : VRUIBaseView
    {
        protected const string PositionSplitChar = "#";
        private InterfaceAnimManager interfaceAnimMgr;

        /// <summary>
        /// 是否拖拽按鈕
        /// </summary>
        public static bool IsDragButton = false;
        /// <summary>
        /// 初始化視圖
        /// </summary>
        public override void InitView()
        {
            base.InitView();

            if (UIObject != null)
            {
                //获取界面动画控制器
                if (interfaceAnimMgr == null)
                {
                    interfaceAnimMgr = UIObject.GetComponent<InterfaceAnimManager>();
                }
            }
        }
        /// <summary>
        /// 设置每个UI面板的的位置
        /// </summary>
        /// <param name="_hrefName"></param>
        protected virtual void SetWindowPosition(string _hrefName)
        {
            // Without a registered Canvas the panel keeps its current pose.
            var Canvas = SceneObjctManager.Instance.GetObject("Canvas");
            if (Canvas == null)
            {
                return;
            }

            var transPos = Util.FindChildTrans(Canvas, _hrefName);
            if (transPos != null)
            {
                UIObject.transform.position = transPos.position;
                UIObject.transform.rotation = transPos.rotation;
            }
            else
            {
                Debug.LogWarningFormat("找不到[{0}]组件名字", _hrefName);
            }

        }
        /// <summary>
        /// 顯示視圖
        /// </summary>
        /// <param name="_action">Action.</param>
        public override void ShowView(Action _action = null)
        {
            // When an animator exists, the base gets null so the callback is not run early. The
            // callback goes to startAppear instead.
            base.ShowView(interfaceAnimMgr != null ? null : _action);

            if (UIObject != null)
            {
                if (!UIObject.activeSelf)
                {
                    UIObject.SetActive(true);
                }
            }
            if (interfaceAnimMgr != null)
            {
                interfaceAnimMgr.UpdateAnimClips();
                interfaceAnimMgr.startAppear(true, _action);
            }
        }

        /// <summary>
        /// 隐藏视图
        /// </summary>
        /// <param name="_action">Action.</param>
        public override void HideView(Action _action = null)
        {
            // 通知节点播放隐藏提示音
            ManagerCenter.Dispatch(Flow.MessageCode.PLAY_AUDIO, "HidingUI", false);
            // Deactivation runs after the caller's action. It is handed to the disappear animation
            // when one exists, and run at once otherwise.
            _action += () =>
            {
                if (UIObject.activeSelf)
                {
                    UIObject.SetActive(false);
                }
            };
            if (interfaceAnimMgr != null)
            {
                interfaceAnimMgr.startDisappear(true, _action);
            }
            else
            {
                _action();
            }
        }

        protected virtual T GetDataAndSetPosition<T>(object _data) where T : class
        {
            string _strType = _data.ToString();
            string _objName = "";
            if (_strType.Contains(PositionSplitChar))
            {
                // Splits on '#'. "Intro#PosA" reads file "Intro" and moves the panel to anchor
                // "PosA". Text after a second '#' is ignored.
                string[] arryTemp = _strType.Split(PositionSplitChar.ToCharArray());
                _objName = arryTemp[0];
                string _name = arryTemp[1];
                SetWindowPosition(_name);
            }
            else
            {
                _objName = _strType;
            }
            string str = FileUtil.ReadFile(PathUtil.GetStreamingAssetsPath(), _objName);
            // JsonUtility fills T from the file text, so T's fields must be serializable by Unity.
            return JsonUtility.FromJson<T>(str);
        }

        /// <summary>
        /// Performs the same split and repositioning, but returns only the name without reading any
        /// file.
        /// </summary>
        protected virtual string GetDataAndSetPosition(object _data)
        {
            string _strType = _data.ToString();
            string _objName = "";
            if (_strType.Contains(PositionSplitChar))
            {
                string[] arryTemp = _strType.Split(PositionSplitChar.ToCharArray());
                _objName = arryTemp[0];
                string _name = arryTemp[1];
                SetWindowPosition(_name);
            }
            else
            {
                _objName = _strType;
            }
            return _objName;
        }
    }
}
