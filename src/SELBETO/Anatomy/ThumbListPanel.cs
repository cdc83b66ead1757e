/*
 * Shows a panel of animation thumbnails built from an AnimationListInfo and reports the chosen one
 * through AnimationViewModel. UpdateView starts LoadData on UIManager's coroutine runner, first
 * stopping any load still running. LoadData creates one button per entry, one per frame, reading
 * each image from a file under the model path. Clicking an item passes its Id to
 * OnSetAnimClipName, when that is set, and hides the panel. lastData holds the list from the last
 * finished load so the same list object is not rebuilt.
 */
using LX.Data;
using SELBETO.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO.Anatomy
{
    [Serializable]
    public class AnimationInfo
    {
        //项Id
        public string Id;
        //项名称
        public string Name;
        //项信息
        public string Info;
        //项资源相对路径
        public string Path;

        //项内容--针对文本类可做了解
        public string Content;
    }

    [Serializable]
    public class AnimationListInfo : DataInfoBase<AnimationInfo>
    {
        public string DefaultAnimation;
    }

    /// <summary>
    /// 缩略图列表面板
    /// </summary>
    [CustomUIClass(UIViewNames.ThumbListPanel, typeof(ThumbListPanel))]
    public class ThumbListPanel : AnimationUIViewBase
    {

        private Button button_close;
        private GameObject thumbItem;
        private Transform thumbParent;
        private AnatomyViewModel anatomyViewModel;
        private AnimationViewModel animVM;

        /// <summary>
        /// 当前数据
        /// </summary>
        private AnimationListInfo thumbListInfo;

        /// <summary>
        /// 数据同一性比较(为了使每次信息一致初始化，减少开销)
        /// </summary>
        private List<AnimationInfo> lastData;

        /// <summary>
        /// Item创建容器
        /// </summary>
        private List<GameObject> list = new List<GameObject>();

        /// <summary>
        /// 当前加载协程
        /// </summary>
        private Coroutine loadCoroutine;


        public ThumbListPanel()
        {
            UIDisType.mUIViewType = UIViewType.RenameView;
            UIDisType.mUIViewMode = UIViewMode.HideOther;
            UIDisType.mUIPierceType = UIPierceType.NotPierce;
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        public override void InitView()
        {
            // Loads the item prefab from Resources once; every entry is cloned from it into the
            // Group object, and the close button hides the panel.
            base.InitView();
            anatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            animVM = ViewModelBinder.Get<AnimationViewModel>();
            thumbItem = Resources.Load<GameObject>("ThumbListView/ThumbItem");
            thumbParent = UIObject.transform.FindChildByName("Group");
            button_close = UIObject.transform.FindChildByName<Button>("BtnClose");
            button_close.onClick.AddListener(() => { HideSelf(null); });
        }

        /// <summary>
        /// 更新面板
        /// </summary>
        /// <param name="_uiData"></param>
        public override void UpdateView(object _uiData = null)
        {
            thumbListInfo = _uiData as AnimationListInfo;
            Debug.Log("缩略图有数据么" + thumbListInfo.InfoList.Count);
            // The load runs on UIManager.Instance's coroutine runner. Stopping the previous run
            // first keeps two loads from adding items to the group at the same time.
            if (loadCoroutine != null)
                UIManager.Instance.StopCoroutine(loadCoroutine);
            Coroutine corotine = UIManager.Instance.StartCoroutine(LoadData(thumbListInfo.InfoList));
            loadCoroutine = corotine;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public override void Dispose()
        {
            // Drops the prefab and parent references, and destroys every created item, before the
            // base dispose runs.
            thumbParent = null;
            thumbItem = null;
            Clear();
            base.Dispose();
        }
        /// <summary>
        /// 隐藏界面
        /// </summary>
        /// <param name="_action"></param>
        public override void HideView(System.Action _action = null)
        {
            base.HideView(_action);
        }

        /// <summary>
        /// 清理数据
        /// </summary>
        private void Clear()
        {
            // DestroyImmediate removes the items at once rather than at the end of the frame, so
            // they are gone from the group before LoadData adds new ones.
            for (int i = 0; i < list.Count; i++)
            {
                GameObject.DestroyImmediate(list[i]);
            }
            list.Clear();
        }

        #region 事件监听
        private IEnumerator LoadData(List<AnimationInfo> _data)
        {
            Debug.Log("在走初始化UI么" + _data.Count);
            //同一数据，不重复初始化
            if (object.Equals(lastData, _data))
                yield break;
            Clear();
            // Stays null until the loop finishes, so a load stopped part way is not later taken as
            // complete.
            lastData = null;
            for (int i = 0; i < _data.Count; i++)
            {
                GameObject itme = GameObject.Instantiate(thumbItem);
                // Setting parent keeps the world position, so local position and scale are reset
                // afterwards.
                itme.transform.parent = thumbParent;
                itme.transform.localPosition = Vector3.zero;
                itme.transform.localScale = Vector3.one;
                Image thumb = itme.transform.FindChildByName<Image>("Thumb");
                Text text = itme.transform.FindChildByName<Text>("Text");
                text.text = _data[i].Name;
                string path = anatomyViewModel.LoadModelPath + "/" + _data[i].Path;
                string _id = _data[i].Id;
                // The image file is read and turned into a sprite within this frame. The yield
                // below spreads the items out at one per frame.
                Sprite sprite = ImageUtil.Byte2Sprite(FileUtil.ReadFileWithByte(path));
                thumb.sprite = sprite;
                list.Add(itme);
                yield return null;
                // _id is a fresh local on each pass, so every listener keeps its own item's Id.
                itme.GetComponent<Button>().onClick.AddListener(delegate
                {
                    if(animVM.OnSetAnimClipName!=null)
                    {
                        animVM.OnSetAnimClipName(_id);
                    }
                        HideSelf();
                });
            }
            lastData = _data;
        }

        private IEnumerator LoadSprite(string url, Action<Sprite> _action)
        {
            using (WWW www = new WWW(url))
            {
                // Wait for download to complete
                yield return www;

                if (www.error == null)
                {
                    if (_action != null)
                    {
                        _action(ImageUtil.Byte2Sprite(www.bytes));
                    }
                }
                else
                {
                    Debug.Log("加载图片错误");
                    Debug.Log(www.error);
                }
                www.Dispose();
            }
        }
        private IEnumerator LoadTexture(string url, Action<Texture2D> _action)
        {
            using (WWW www = new WWW(url))
            {
                // Wait for download to complete
                yield return www;
                if (www.error == null)
                {
                    if (_action != null)
                    {
                        _action(www.texture);
                    }
                }
                else
                {
                    Debug.Log("加载图片错误");
                    Debug.Log(www.error);
                }
                www.Dispose();
            }
        }

        #endregion
    }

}
