/*
 * Shows a list of anatomy models as buttons, one per entry of the given resource list, each
 * reporting its id through ButtonAction when clicked. The UI is built in a coroutine on UIManager
 * that clones a template button for each entry and loads that entry's icon from
 * RootPath/AuthorID/Id.png before building the next. Show and Hide toggle the whole screen;
 * Dispose destroys the cloned buttons.
 */
using SELBETO.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO.Anatomy
{
    /// <summary>
    /// 解剖模型列表界面
    /// </summary>
    public class ModelListPanel : IDisposable
    {
        public Action<string> ButtonAction;
        private GameObject UIObject;
        private GameObject buttonItem;
        private List<GameObject> itemList = new List<GameObject>();
        private ExamineResInfoList resInfoList;
        protected AnatomyViewModel AnatomyViewModel;
        public ModelListPanel(ExamineResInfoList _resInfoLis)
        {
            this.AnatomyViewModel = ViewModelBinder.Get<AnatomyViewModel>();
            this.resInfoList = _resInfoLis;
            // The coroutine runs synchronously up to its first yield, so UIObject exists before
            // the constructor returns and Show or Hide can be called at once.
            Coroutine coroutine = UIManager.Instance.StartCoroutine(OnCreate());
        }

        public IEnumerator OnCreate()
        {
            //加载UI
            UIObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("SELBETO_UI/ModelListUI"));
            //将普通UI挂靠到3D UI根节点
            UIUtil.AnchorUIChild(UIManager.Instance.CanvasObject, UIObject);
            // The template is only cloned; each clone is placed under the template's parent,
            // activated and tracked in itemList for Dispose.
            buttonItem = UIObject.transform.FindChildByName("buttonItem").gameObject;
            for (int i = 0; i < resInfoList.InfoList.Count; i++)
            {
                GameObject buttonItemCopy = GameObject.Instantiate(buttonItem);
                buttonItemCopy.transform.parent = buttonItem.transform.parent;
                buttonItemCopy.transform.localScale = Vector3.one;
                buttonItemCopy.transform.localPosition = Vector3.zero;
                buttonItemCopy.SetActive(true);
                itemList.Add(buttonItemCopy);
                // Declared inside the loop, so each click handler captures its own entry's id
                // rather than the last one.
                string _id = resInfoList.InfoList[i].Id;
                buttonItemCopy.GetComponentInChildren<Text>().text = resInfoList.InfoList[i].Name;
                buttonItemCopy.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Debug.Log(_id);
                    if (ButtonAction != null)
                    {
                        ButtonAction(_id);
                    }
                });
                Image _icon = buttonItemCopy.transform.FindChildByName<Image>("MaskBg/icon");
                // E.g. RootPath R, AuthorID A and Id X give R/A/X.png; the loop waits for this
                // icon before creating the next button.
                string _path = AnatomyViewModel.RootPath + "/" + AnatomyViewModel.AuthorID + "/" + resInfoList.InfoList[i].Id + ".png";
                yield return UIManager.Instance.StartCoroutine(loadSprite(_path, (sprite) => { _icon.sprite = sprite; }));
            
            }
        }

        public void Show()
        {
            UIObject.SetActive(true);
        }

        public void Hide()
        {
            UIObject.SetActive(false);
        }

        IEnumerator loadSprite(string _path, Action<Sprite> _action)
        {
            WWW bgs = new WWW(_path);
            Debug.Log("<color=yellow>Load</color>" + _path);
            // Polls once per frame until the request completes; on error the message is logged and
            // no sprite is delivered.
            while (!bgs.isDone)
            {
                yield return null;
            }
            yield return bgs;
            if (bgs.error == null)
            {
                // Bytes are converted to a sprite only when a callback is present; the request is
                // disposed after either branch.
                if (_action != null)
                {
                    Sprite sprite = ImageUtil.Byte2Sprite(bgs.bytes);
                    _action(sprite);
                }
            }
            else
            {
                string temp = bgs.error;
                Debug.Log(temp);
            }
            bgs.Dispose();
            bgs = null;
        }
        #region IDispose
        private bool disposedValue = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Clones are destroyed immediately and the list emptied; the root UI object and
                // template are only dereferenced.
                if (disposing)
                {
                    UIObject = null;
                    buttonItem = null;
                    for (int i = 0; i < this.itemList.Count; i++)
                    {
                        GameObject.DestroyImmediate(this.itemList[i]);
                    }
                    this.itemList.Clear();
                    this.resInfoList = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
       
        #endregion
    }
}
